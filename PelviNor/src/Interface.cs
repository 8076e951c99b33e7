/*
 * Enumerates interface elements; Layers is its only member, with value 0.
 */
namespace PelviNor
{
	public enum Interface
	{
		Layers        
	}
}

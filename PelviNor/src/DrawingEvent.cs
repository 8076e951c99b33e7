/*
 * Names the changes a drawing can report for its sections and objects, plus a full clear.
 */
namespace PelviNor
{
    public enum DrawingEvent
    {
	    SectionAdded,
	    SectionRemoved,
	    SectionModified,
	    ObjectAdded,
	    ObjectRemoved,
	    ObjectModified,
	    Cleared
    }
}

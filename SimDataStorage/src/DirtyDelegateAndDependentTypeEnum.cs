namespace SimDataStorage
{
	/// <summary>
	/// Declaration of the delegate used when resetting Dirty flag for the editor
	/// </summary>
	public delegate void DirtyDelegate();

	/// <summary>
	/// Type of dependency for objects that are dependend on other objects
	/// </summary>
	public enum DependentTypeEnum
	{
		/// <summary>
		/// Object is responsible for save
		/// </summary>
		Master = 0,
		/// <summary>
		/// Non responsible for save
		/// </summary>
		Slave = 1,
		/// <summary>
		/// The object can be Master and Slave
		/// </summary>
		Both = 2
	}
}

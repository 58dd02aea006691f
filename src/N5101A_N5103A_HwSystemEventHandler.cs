namespace Agilent.BasebandStudio.N5103.HardwareSystem
{
	/// <summary>
	/// Represents the method that will handle an event that has <see cref="N5101A_N5103A_HwSystemEventArgs"/> event data.
	/// </summary>
	public delegate void N5101A_N5103A_HwSystemEventHandler(object sender, N5101A_N5103A_HwSystemEventArgs e);
}

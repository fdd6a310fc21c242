/*
 * Holds camera units as a container specialised for CameraUnit, adding no members.
 */
namespace DigitalIntercomLib
{
	public class Cameras : DigitalIntercomLib.Units.UnitsContainer<DigitalIntercomLib.Units.CameraUnit>
	{
		public Cameras():base()
		{
		}
	}
}

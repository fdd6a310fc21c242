/*
 * Finds an object by its name, and removes an object while reporting success.
 */
namespace DigitalIntercomLib
{
	public interface IObjectsIndex
	{
		object GetObjectByName(string name);
        bool RemoveObject(object obj);
	}
}

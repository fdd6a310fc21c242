/*
 * Exposes a readable and writable Root of type R.
 */
namespace DigitalIntercomLib
{
	public interface IRootAccessable<R>
	{

		R Root {get; set;}
	}
}

/*
 * Contract for a resource with paired Open and Close operations.
 */
namespace Cydelor
{
	public interface IResource
	{
		void Open();
		void Close();
	}
}

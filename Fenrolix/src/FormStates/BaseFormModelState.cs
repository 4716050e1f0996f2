/*
 * Empty abstract base shared by the car, cruise, flight and hotel form states.
 */
namespace Fenrolix.FormStates
{
	public abstract class BaseFormModelState
	{
		protected BaseFormModelState() { }
	}
}

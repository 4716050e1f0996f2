/*
 * MvvmCross presentation hint carrying just a PanelEnum, which its constructor sets.
 */
using MvvmCross.ViewModels;

namespace Fenrolix.Helpers.PresentationHint
{
	public class PanelResetRootPresentationHint : MvxPresentationHint
	{
		public PanelEnum Panel { get; set; }

		public PanelResetRootPresentationHint (PanelEnum panel)
		{
            this.Panel = panel;	
		}
	}
}

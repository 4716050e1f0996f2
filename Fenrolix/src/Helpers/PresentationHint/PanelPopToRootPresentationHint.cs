/*
 * MvvmCross presentation hint that carries only the PanelEnum value of its target panel.
 */
using MvvmCross.ViewModels;

namespace Fenrolix.Helpers.PresentationHint
{
	public class PanelPopToRootPresentationHint : MvxPresentationHint
	{
		public PanelEnum Panel { get; set; }

		public PanelPopToRootPresentationHint(PanelEnum panel)
		{
            this.Panel = panel;
		}
	}
}

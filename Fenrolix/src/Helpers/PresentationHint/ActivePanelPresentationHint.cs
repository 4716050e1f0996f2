/*
 * MvvmCross presentation hint naming a panel; the one-argument constructor sets ShowPanel to true,
 * and the two-argument one lets the caller choose.
 */
using MvvmCross.ViewModels;

namespace Fenrolix.Helpers.PresentationHint
{
	public class ActivePanelPresentationHint : MvxPresentationHint
	{
		public PanelEnum ActivePanel { get; set; }

		public bool ShowPanel { get; set; }

		public ActivePanelPresentationHint(PanelEnum activePanel)
		{
            this.ActivePanel = activePanel;
		    this.ShowPanel = true;
		}

		public ActivePanelPresentationHint(PanelEnum activePanel, bool showPanel)
		{
            this.ActivePanel = activePanel;
            this.ShowPanel = showPanel;
		}
	}
}

using System.Windows.Forms;

namespace Agilent.BELDEREX.GuiModels.Composition
{
	/// <summary>
	/// A pane of parameter fields under a caption: the subclasses put their fields on
	/// <see cref="basepanel"/> and their title in <see cref="label_Caption"/>.
	/// </summary>
	public class TitledParamEditPane : UserControl
	{
		/// <summary>The caption banner at the top.</summary>
		protected Label label_Caption;
		/// <summary>The panel under the caption that holds the fields.</summary>
		protected Panel basepanel;

		public TitledParamEditPane()
		{
			this.label_Caption = new Label();
			this.basepanel = new Panel();
			this.SuspendLayout();

			this.label_Caption.Name = "label_Caption";
			this.label_Caption.Dock = DockStyle.Top;
			this.label_Caption.Height = 22;
			this.label_Caption.Padding = new Padding(4, 0, 0, 0);
			new BannerTraits().ApplyTo(this.label_Caption);

			this.basepanel.Name = "basepanel";
			this.basepanel.Dock = DockStyle.Fill;
			new FieldSetTraits().ApplyTo(this.basepanel);

			// The fill panel comes first, so that the banner is docked at the top before it.
			this.Controls.Add(this.basepanel);
			this.Controls.Add(this.label_Caption);
			this.ResumeLayout(false);
		}
	}
}

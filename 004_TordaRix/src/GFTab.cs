using System.Collections.Generic;

namespace TordaRix
{
	/// <summary>
	/// A group of GFButtons of which one is active at a time, like tabs or radio buttons.
	/// </summary>
	public class GFTab
	{
		List<GFButton> buttons = new List<GFButton>();
		CB_BUTTON_ACTIVE cb_active;
		CB_BUTTON_CLICK cb_click;
		public GFButton active = null;

		public GFTab(CB_BUTTON_ACTIVE cb_active, CB_BUTTON_CLICK cb_click = null)
		{
			this.cb_active = cb_active;
			this.cb_click = cb_click;
		}

		/// <summary>
		/// A click first reaches the click callback (the button is still in its old state), then
		/// activates the button.
		/// </summary>
		public void AddButton(GFButton btn)
		{
			buttons.Add(btn);
			btn.SetClickCallback(delegate (GFButton button)
			{
				if (cb_click != null) cb_click(button);
				Active(button.name);
			});
		}

		/// <summary>
		/// Activates the named button and deactivates the others; with force the active callback
		/// runs even when the button is already the active one.
		/// </summary>
		public void Active(string name, bool force = false)
		{
			GFButton btn = buttons.Find(b => b.name == name);
			if (btn == null || (btn == active && !force)) return;
			foreach (var b in buttons)
			{
				if (b != btn) b.Active(false);
			}
			btn.Active(true);
			active = btn;
			if (cb_active != null) cb_active(btn, true);
		}
	}
}

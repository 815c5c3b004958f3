/*
 * A page whose content is a single greeting label.
 */
using Xamarin.Forms;

namespace ZalmeDex
{
	public class PSIComponent : ContentPage
	{
		public PSIComponent ()
		{
			Content = new StackLayout { 
				Children = {
					new Label { Text = "Hello World!" }
				}
			};
		}
	}
}

/*
 * Shows a fixed HTML table of test results in a web view and builds a list-cell template that
 * renders each bound item as HTML. The constructor loads the XAML, then sets the web view source,
 * then stores the page in instance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZalmeDex.CustomControl;
using ZalmeDex.Source;
using ZalmeDex.Underrained.Source;

namespace ZalmeDex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PSICompressor : ContentPage
	{
		public PSICompressor ()
		{
			// Must run first, because it creates myWebview from the XAML.
			InitializeComponent ();

			myWebview.Source = new HtmlWebViewSource {
				Html = @"<!DOCTYPE html>
					<html>
					<head>
					    <title>Fancy page title</title>
					    <meta http-equiv=‘Content-type’ content=‘text/html;charset=ISO-8859-2’>
					    <meta name=‘viewport‘ content=‘user-scalable=no, width=device-width, initial-scale=1.0, maximum-scale=1.0’>
					<style>
						body {
							font-size:1.4em;
						}
				        table {
				            border-collapse: collapse;
				        }
				        table, th, td { 
				            border: 1px solid black; 
				            text-align: right;
				         }
				    </style>
				    </head>
					<body> 
						<h1 id=""h1"">PSI Test<h1/>
						<table>
						    <tr>
						        <th>Datum</th>
						        <th>Effizienz</th>
						        <th>VIBRATION</th>
						    </tr>
							<tr>
							    <td>2014</td>
							    <td>89.6 %</td>
							    <td>1.1 mm/s</td>
							</tr>
						</table>
					</body>
					</html>"
			};

			instance = this;
		}

		private DataTemplate CreateHtmlCellTemplate ()
		{
			return new DataTemplate (() => {
				var htmlSource = new HtmlWebViewSource ();
				// An empty Binding binds to the cell's BindingContext itself, so each list item
				// must be the HTML string to show.
				htmlSource.SetBinding (HtmlWebViewSource.HtmlProperty, new Binding ());

				var webView = new AutoWebView ();
				webView.Source = htmlSource;

				// The web view is wrapped in a Grid, and the Grid becomes the cell's view.
				var grid = new Grid ();
				grid.Children.Add (webView);

				return new ViewCell { View = grid };
			});
		}
	}
}

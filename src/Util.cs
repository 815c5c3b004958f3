/*
 * Turns pan gestures on a view into left, right or no swipe callbacks through ISwipeCallBack,
 * using the pan totals recorded while the gesture runs.
 */
using System;
using System.Web;
using ZalmeDex.Views;
using Rg.Plugins.Popup.Extensions;
using RestSharp;
using Xamarin.Forms;

namespace ZalmeDex
{
	public interface ISwipeCallBack
	{
		void onRightSwipe(View view);
		void onLeftSwipe(View view);
		void onNothingSwiped(View view);
	}

	public class SwipeListener : PanGestureRecognizer
	{
		private ISwipeCallBack mISwipeCallback;
		private double translatedX;
		private double translatedY;

		public SwipeListener(View view, ISwipeCallBack iSwipeCallBack)
		{
			mISwipeCallback = iSwipeCallBack;
			// A separate recognizer is attached to the view; this SwipeListener instance itself is
			// never added to it.
			PanGestureRecognizer panGesture = new PanGestureRecognizer();
			panGesture.PanUpdated += OnPanUpdated;
			view.GestureRecognizers.Add(panGesture);
		}

		private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
		{
			View content = (View)sender;
			switch (e.StatusType)
			{
				case GestureStatus.Running:
					try
					{
						translatedX = e.TotalX;
						translatedY = e.TotalY;
					}
					catch (Exception)
					{
					}
					break;
				case GestureStatus.Completed:
					// The horizontal total must dominate: TotalX -80 with TotalY 30 is a left
					// swipe, while 20 with -50 is neither.
					if (translatedX < 0 && Math.Abs(translatedX) > Math.Abs(translatedY))
					{
						mISwipeCallback.onLeftSwipe(content);
					}
					else if (translatedX > 0 && translatedX > Math.Abs(translatedY))
					{
						mISwipeCallback.onRightSwipe(content);
					}
					else
					{
						mISwipeCallback.onNothingSwiped(content);
					}
					break;
			}
		}
	}
}

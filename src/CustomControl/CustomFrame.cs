/*
 * A Frame that raises ItemTapped when tapped and carries bindable values that identify the row it
 * shows. The report page's CustomFrame_ItemTapped casts the sender back to this type. It uses
 * index to pick the list entry, and Year with UniqueId to find the matching record inside it.
 */
using System;
using Xamarin.Forms;

namespace ZalmeDex.CustomControl
{
    public class CustomFrame : Frame
    {
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CustomFrame), null);
        /// <summary>
        /// The default of 0 means an unbound frame points at the first list entry.
        /// </summary>
        public static readonly BindableProperty indexProperty = BindableProperty.Create(nameof(index), typeof(int), typeof(CustomFrame), 0);
        public static readonly BindableProperty indexofitemProperty = BindableProperty.Create(nameof(indexofitem), typeof(int), typeof(CustomFrame), 0);
        public static readonly BindableProperty YearProperty = BindableProperty.Create(nameof(Year), typeof(int), typeof(CustomFrame), 0);
        /// <summary>
        /// UniqueId is compared as a string against each record's id converted to a string.
        /// </summary>
        public static readonly BindableProperty UniqueIdProperty = BindableProperty.Create(nameof(UniqueId), typeof(string), typeof(CustomFrame), null);

        public event EventHandler ItemTapped;

        public CustomFrame()
        {
            var tapGesture = new TapGestureRecognizer();
            // Re-raises the event with the frame itself as sender, not the recognizer, which is
            // what lets handlers cast sender to CustomFrame. With no subscribers, a tap does
            // nothing.
            tapGesture.Tapped += (sender, e) => ItemTapped?.Invoke(this, e);
            GestureRecognizers.Add(tapGesture);
        }

        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }
        public int index { get { return (int)GetValue(indexProperty); } set { SetValue(indexProperty, value); } }
        public int indexofitem { get { return (int)GetValue(indexofitemProperty); } set { SetValue(indexofitemProperty, value); } }
        public int Year { get { return (int)GetValue(YearProperty); } set { SetValue(YearProperty, value); } }
        public string UniqueId { get { return (string)GetValue(UniqueIdProperty); } set { SetValue(UniqueIdProperty, value); } }
    }
}

/*
 * Date picker with a two-way bindable nullable date kept in step with Date.
 */
using System;
using Xamarin.Forms;

namespace ZalmeDex
{
    public class NullableDatePicker : DatePicker
    {
        /// <summary>
        /// Setting null leaves Date at its previous value rather than clearing it.
        /// </summary>
        public static readonly BindableProperty NullableDateProperty = BindableProperty.Create(nameof(NullableDate), typeof(DateTime?), typeof(NullableDatePicker), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => { if (newValue != null) ((NullableDatePicker)bindable).Date = (DateTime)newValue; });

        public NullableDatePicker()
        {
            // Copies each picked date into NullableDate.
            DateSelected += (sender, e) => NullableDate = e.NewDate;
        }

        public DateTime? NullableDate { get { return (DateTime?)GetValue(NullableDateProperty); } set { SetValue(NullableDateProperty, value); } }
    }
}

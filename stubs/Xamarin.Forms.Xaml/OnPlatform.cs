// Stand-in for Xamarin.Forms' OnPlatform<T> and On: a value per platform, resolved for Device.RuntimePlatform (Android here).
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    internal interface IPlatformValue
    {
        object PlatformValue { get; }
    }

    [ContentProperty("Value")]
    public class On
    {
        [TypeConverter(typeof(ListStringTypeConverter))]
        public IList<string> Platform { get; set; }
        public object Value { get; set; }
    }

    [ContentProperty("Platforms")]
    public class OnPlatform<T> : IPlatformValue
    {
        bool hasDefault, hasAndroid, hasIOS;
        T defaultValue, android, ios;

        public OnPlatform() { Platforms = new List<On>(); }

        public IList<On> Platforms { get; }
        public T Default { get => defaultValue; set { hasDefault = true; defaultValue = value; } }
        public T Android { get => android; set { hasAndroid = true; android = value; } }
        public T iOS { get => ios; set { hasIOS = true; ios = value; } }

        object IPlatformValue.PlatformValue => (T)this;

        public static implicit operator T(OnPlatform<T> onPlatform)
        {
            var platform = Device.RuntimePlatform;
            foreach (var on in onPlatform.Platforms)
                if (on?.Platform != null && on.Platform.Any(p => p?.Trim() == platform))
                    return (T)XamlTypes.Coerce(on.Value, typeof(T));
            if (platform == "Android" && onPlatform.hasAndroid) return onPlatform.android;
            if (platform == "iOS" && onPlatform.hasIOS) return onPlatform.ios;
            return onPlatform.hasDefault ? onPlatform.defaultValue : default(T);
        }
    }
}

// Stand-in for Plugin.Permissions (James Montemagno): on this machine every permission is granted.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Unknown, Calendar, Camera, Contacts, Location, Microphone, Phone, Photos, Reminders, Sensors, Sms, Storage,
        Speech, LocationAlways, LocationWhenInUse, MediaLibrary
    }

    public enum PermissionStatus { Denied, Disabled, Granted, Restricted, Unknown }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new();
        Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new();
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    public abstract class BasePermission
    {
        protected BasePermission(Permission permission) { Permission = permission; }
        public Permission Permission { get; }
    }

    public class CalendarPermission : BasePermission { public CalendarPermission() : base(Permission.Calendar) { } }
    public class CameraPermission : BasePermission { public CameraPermission() : base(Permission.Camera) { } }
    public class ContactsPermission : BasePermission { public ContactsPermission() : base(Permission.Contacts) { } }
    public class LocationPermission : BasePermission { public LocationPermission() : base(Permission.Location) { } }
    public class LocationAlwaysPermission : BasePermission { public LocationAlwaysPermission() : base(Permission.LocationAlways) { } }
    public class LocationWhenInUsePermission : BasePermission { public LocationWhenInUsePermission() : base(Permission.LocationWhenInUse) { } }
    public class MediaLibraryPermission : BasePermission { public MediaLibraryPermission() : base(Permission.MediaLibrary) { } }
    public class MicrophonePermission : BasePermission { public MicrophonePermission() : base(Permission.Microphone) { } }
    public class PhonePermission : BasePermission { public PhonePermission() : base(Permission.Phone) { } }
    public class PhotosPermission : BasePermission { public PhotosPermission() : base(Permission.Photos) { } }
    public class RemindersPermission : BasePermission { public RemindersPermission() : base(Permission.Reminders) { } }
    public class SensorsPermission : BasePermission { public SensorsPermission() : base(Permission.Sensors) { } }
    public class SmsPermission : BasePermission { public SmsPermission() : base(Permission.Sms) { } }
    public class StoragePermission : BasePermission { public StoragePermission() : base(Permission.Storage) { } }

    public static class CrossPermissions
    {
        static readonly Lazy<IPermissions> implementation = new Lazy<IPermissions>(() => new PermissionsImplementation());
        public static IPermissions Current => implementation.Value;
    }

    // The device of the text screen grants whatever is checked or asked.
    class PermissionsImplementation : IPermissions
    {
        /// <summary>
        /// Every check answers Granted without asking the platform, unlike Plugin.Permissions,
        /// which reports the permission's actual state on the device (for example Denied or
        /// Unknown).
        /// </summary>
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(PermissionStatus.Granted);

        public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new() => CheckPermissionStatusAsync(new T().Permission);

        public async Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new()
        {
            var p = new T().Permission;
            return (await RequestPermissionsAsync(p))[p];
        }

        /// <summary>
        /// Each listed permission comes back Granted at once, with no system prompt shown, whereas
        /// Plugin.Permissions asks the platform and returns what the user or the device settings
        /// decide.
        /// </summary>
        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var result = new Dictionary<Permission, PermissionStatus>();
            foreach (var p in permissions)
                result[p] = PermissionStatus.Granted;
            return Task.FromResult(result);
        }
    }
}

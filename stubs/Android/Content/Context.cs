using System.Collections.Generic;
using Android.Content.PM;

// Stand-in for the Android platform (Mono.Android): an application context, reduced to the
// permission check the libraries make. The stand-in device grants the permissions its creator
// names (android.permission.* strings, see Android.Manifest.Permission) and no others.
namespace Android.Content
{
    public class Context
    {
        private readonly HashSet<string> _granted;

        public Context(params string[] grantedPermissions)
        {
            _granted = new HashSet<string>(grantedPermissions ?? new string[0]);
        }

        public Permission CheckSelfPermission(string permission)
        {
            return permission != null && _granted.Contains(permission) ? Permission.Granted : Permission.Denied;
        }
    }
}

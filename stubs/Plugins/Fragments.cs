// Stand-in for types that the vendored fragments in src/PlatformSupport and src/Com name (nothing calls into them).
namespace PlatformSupport.Collections.Specialized
{
    public class NotifyCollectionChangedEventArgs : System.EventArgs { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
}

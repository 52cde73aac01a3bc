/*
 * Declares an empty static class, which cannot be instantiated or inherited.
 */
using AppKit;
using Common.Client.Mac;

namespace RemoteSupport.Mac
{
    public static class WifiViewController
    {
    }
}

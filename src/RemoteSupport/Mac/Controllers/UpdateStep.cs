/*
 * Defines two update stages; the first member, DownloadMountAndStartNewApp, is the enum's default
 * value of zero.
 */
using Common;
using AppKit;
using Newtonsoft.Json;
using RemoteSupport.Mac;

namespace RemoteSupport.Mac.Controllers
{
    public enum UpdateStep
    {
        DownloadMountAndStartNewApp,
        UpdateApp
    }

}

// Stand-in for the Android notification plug-in (the device's part): keeps and prints scheduled
// notifications; the installed packages come from ANDROID_PACKAGES, comma-separated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.jyk.androidpush.unityplugin
{
    public static class AndroidNotificator
    {
        public static readonly Dictionary<int, string> Scheduled = new Dictionary<int, string>();

        public static void ShowNotification(int id, string appName, string title, string content, int delaySecond, bool isDailyLoop)
        {
            Scheduled[id] = appName + " - " + title + ": " + content;
            Console.WriteLine("Notification " + id + " in " + delaySecond + "s: " + Scheduled[id] + (isDailyLoop ? " (daily)" : ""));
        }

        public static void ClearNotification(int id) => Scheduled.Remove(id);
        public static string[] GetPackageNameList() =>
            (Environment.GetEnvironmentVariable("ANDROID_PACKAGES") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
        public static bool PackageInstalled(string packageName) => GetPackageNameList().Contains(packageName);
        public static void OnResume() => Console.WriteLine("OnResume");
        public static void PhoneLogin() => Console.WriteLine("PhoneLogin");
        public static void PhoneLogOut() => Console.WriteLine("PhoneLogOut");
    }
}

namespace com.selraren {

using System;
using System.Collections.Generic;

/// <summary>
/// Localization of the user interface texts. No language data ships, so every text is given back
/// as it is passed in: the interface's own English.
/// </summary>
public static class L {
    private static string languageSet = "";
    private static List<WeakReference> updaters = new List<WeakReference>();

    public static string sOf(string text) {
        return text;
    }

    public static string sOf(string context, string text) {
        return text;
    }

    /// <summary>
    /// Makes the named language set current and has every component with a live AutoUpdater
    /// localize itself again.
    /// </summary>
    public static void ReInit(string languageSet) {
        List<AutoUpdater> live = new List<AutoUpdater>();
        lock(updaters) {
            L.languageSet = languageSet;
            updaters.RemoveAll(delegate(WeakReference w) { return !w.IsAlive; });
            foreach(WeakReference w in updaters) {
                AutoUpdater updater = w.Target as AutoUpdater;
                if(updater != null) {
                    live.Add(updater);
                }
            }
        }
        foreach(AutoUpdater updater in live) {
            updater.Component.LocalizeComponent();
        }
    }

    /// <summary>
    /// Localizes its component once when made and again after each ReInit, for as long as the
    /// updater itself is kept alive.
    /// </summary>
    public class AutoUpdater {
        public AutoUpdater(ILocalizableComponent component) {
            Component = component;
            lock(updaters) {
                updaters.Add(new WeakReference(this));
            }
            component.LocalizeComponent();
        }

        public ILocalizableComponent Component { get; private set; }
    }
}
}

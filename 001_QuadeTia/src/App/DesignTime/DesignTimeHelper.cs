/*
 * Scans a site's container components: one method runs each IRunnable component except an excluded
 * one, only in design mode, and the other returns the first component of a given type.
 */
namespace App.DesignTime {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    internal class DesignTimeHelper {
        public static void NotifyDesignModeComponents(ISite site, App.SpanCleanup.IRunnable exclude) {
            if ((site != null) && (site.DesignMode && (site.Container != null))) {
                foreach (object component in site.Container.Components) {
                    // The excluded component is compared by reference, so only that exact instance
                    // is skipped.
                    if (component != exclude && component != null && component is App.SpanCleanup.IRunnable) {
                        ((App.SpanCleanup.IRunnable)component).Run();
                    }
                }
            }
        }

        public static Component FindComponentOfType(ISite site, Type type) {
            if ((site != null) && (site.Container != null)) {
                foreach (object component in site.Container.Components) {
                    if (type.IsInstanceOfType(component)) {
                        return (Component)component;
                    }
                }
            }
            // Null when the site or its container is null, or when no component matches.
            return null;
        }
    }
}

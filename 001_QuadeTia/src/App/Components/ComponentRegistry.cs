/*
 * Groups two sink lists and a file-ready callback as plain public fields.
 */
namespace App.Components {
    using System.Collections;

    internal class ComponentRegistry {
        //Fields
        public ArrayList Sinks;
        public HtmlMailExport.FileReadyHandler FileReady;
        public ArrayList PendingSinks;
    }
}

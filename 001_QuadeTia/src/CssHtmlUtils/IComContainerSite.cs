/*
 * Imports a COM interface whose methods attach an object to its client site, host and container,
 * and read back its moniker, extent, names and status. The member order must follow the native
 * vtable, so reordering or inserting methods would break calls.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace CssHtmlUtils
{
	[ComVisible(true)]
	[Guid("D001F200-EF97-11CE-9BC9-00AA00608E01")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IComContainerSite
	{
        void Advise(ComStreamContracts.IComClientSite clientSite);

        void ConnectSink(ComStreamContracts.IComClientSite clientSite, bool connect);

        void SetClientSite(TextSearch.IComSiteHost site);

        /// <summary>
        /// The ref parameters here and in the getters below are filled in by the callee.
        /// </summary>
        void GetStatus(ref int status);

        void SetHostNames(TextSearch.IComSiteHost host);

        void SetContainer(TextSearch.IComSiteHost container);

        void ShowObject(TextSearch.IComSiteHost host);

        void GetMoniker(ref ns7.IComMonikerHolder moniker);

        void GetExtent(ref ns7.IComMonikerHolder extent);

        void GetDocumentName(ref string documentName);

        void GetUserType(ref string userType);

        void SetModal(bool modal);
    }
}

/*
 * Declares COM interfaces from the EnvDTE automation model, each carrying only the members this
 * program calls, with DispId values fixing which dispatch member each one maps to.
 * [TypeIdentifier] together with [ComImport] and [Guid] lets the runtime treat each interface as
 * equivalent to the EnvDTE interface with the same GUID. Callers start from a _DTE object and
 * reach Windows or the Debugger. From the Debugger they list LocalProcesses and call Attach on one
 * Process, and from an OutputWindow they add a pane and write text to it.
 */
namespace EnvDTE
{
    using System;
    using System.Runtime.InteropServices;
    using System.Reflection;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Collections;

    [ComImport]
    [TypeIdentifier]
    [Guid("338FB9A0-BAE5-11D2-8AD1-00C04F79E479")]
    public interface Debugger
    {
        /// <summary>
        /// Entry point for listing the processes the debugger can attach to; the returned
        /// collection is walked through Processes.GetEnumerator.
        /// </summary>
        Processes LocalProcesses { [DispId(113)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport]
    [Guid("EAB0A63D-C3A8-496E-9ACF-A82CEF6A43B3")]
    [TypeIdentifier]
    public interface OutputWindow
    {
        OutputWindowPanes OutputWindowPanes { [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(4)]
        get; }
    }

    [ComImport]
    [Guid("FFC9DFC4-61CA-4B0C-83C2-0703A24F5C16")]
    [TypeIdentifier]
    [DefaultMember("Name")]
    public interface OutputWindowPane
    {
        [DispId(5)]
        void OutputString([In, MarshalAs(UnmanagedType.BStr)] string Text);
        [DispId(7)]
        void Activate();
    }

    [ComImport]
    [Guid("B02CF62A-9470-4308-A521-9675FBA395AB")]
    [TypeIdentifier]
    [DefaultMember("Item")]
    public interface OutputWindowPanes : IEnumerable
    {
        [DispId(5)] [return: MarshalAs(UnmanagedType.Interface)]
        OutputWindowPane Add([In, MarshalAs(UnmanagedType.BStr)] string Name);
    }

    [ComImport]
    [Guid("5C5A0070-F396-4E37-A82A-1B767E272DF9")]
    [TypeIdentifier]
    [DefaultMember("Name")]
    public interface Process
    {
        string Name { [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(1)]
        void Attach();
        int ProcessID { [DispId(100)] get; }
    }

    [ComImport]
    [TypeIdentifier]
    [Guid("9F379969-5EAC-4A54-B2BC-6946CFFB56EF")]
    [DefaultMember("Item")]
    public interface Processes : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard COM enumerator member. The custom marshaler wraps the returned
        /// IEnumVARIANT as a .NET IEnumerator, and new hides the inherited
        /// IEnumerable.GetEnumerator so foreach goes through this declaration.
        /// </summary>
        [System.Runtime.InteropServices.DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        int Count { [DispId(3)] get; }
    }
    [ComImport]
    [Guid("0BEAB46B-4C07-4F94-A8D7-1626020E4E53")]
    [TypeIdentifier]
    [DefaultMember("Caption")]
    public interface Window
    {
        /// <summary>
        /// Getter and setter share DispId 0x6a, the usual COM pattern for a property get and put
        /// pair.
        /// </summary>
        bool Visible { [DispId(0x6a)] get; [DispId(0x6a)] [param: In]
        set; }

        /// <summary>
        /// Returned as a plain IDispatch object, so callers cast it to whatever interface they
        /// expect.
        /// </summary>
        object Object { [return: MarshalAs(UnmanagedType.IDispatch)]
        [DispId(0x7b)]
        get; }
    }

    [ComImport]
    [DefaultMember("Item")]
    [Guid("2294311A-B7BC-4789-B365-1C15FF2CD17C")]
    [TypeIdentifier]
    public interface Windows : IEnumerable
    {
        /// <summary>
        /// The index is marshaled as a VARIANT, so any boxed value is passed through for the COM
        /// side to interpret.
        /// </summary>
        [DispId(0)] [return: MarshalAs(UnmanagedType.Interface)]
        Window Item([In, MarshalAs(UnmanagedType.Struct)] object index);
    }

    [ComImport]
    [TypeIdentifier]
    [DefaultMember("Name")]
    [Guid("04A72314-32E9-48E2-9B87-A63603454F3E")]
    public interface _DTE
    {
        Windows Windows { [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(110)]
        get; }

        Solution Solution { [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0xd1)]
        get; }

        DTE DTE { [DispId(0xd9)] [return: MarshalAs(UnmanagedType.Interface)]
        get; }

        Debugger Debugger { [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0xf4)]
        get; }
    }
}

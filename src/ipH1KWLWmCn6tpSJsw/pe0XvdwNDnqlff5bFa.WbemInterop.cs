/*
 * Declares managed views of the Windows Management Instrumentation COM interfaces, nested in the
 * license provider, so that WMI objects can be created and called from .NET. A WbemLocator
 * instance connects through ConnectServer and returns a services object typed as
 * F5CjyX5CqbgOdyMqmbn. IEnumWbemClassObject enumerators yield IWbemClassObject instances, and Get
 * on those reads a named property as a VARIANT with its CIM type. Every interop method is marked
 * PreserveSig, so a failure comes back as an HRESULT return value instead of an exception. Each
 * caller has to test that value itself, where zero means success.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 1591
namespace ipH1KWLWmCn6tpSJsw;

internal partial class pe0XvdwNDnqlff5bFa : LicenseProvider
{
	/// <summary>
	/// Enumerates WMI result objects. For an imported IUnknown-based interface the runtime binds
	/// each method by its position in the vtable, so the declaration order here must stay as it is.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FRestricted)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("027947e1-d731-11ce-a357-000000000001")]
	internal interface IEnumWbemClassObject
	{
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Reset();

		/// <summary>
		/// Waits up to timeout milliseconds for objects, and returned reports how many arrived; in
		/// WMI a timeout of -1 waits without limit. A return of 1 (S_FALSE) with returned at 0
		/// marks the end of the enumeration, so a loop has to check both values and not only test
		/// for failure.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Next([In] int timeout, [In] uint count, out IWbemClassObject item, out uint returned);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int NextAsync([In] uint count, [In] IWbemObjectSink sink);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Clone(out IEnumWbemClassObject copy);

		/// <summary>
		/// Moves past count objects without returning them, under the same timeout rule as Next.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Skip([In] int timeout, [In] uint count);
	}

	/// <summary>
	/// A single WMI class or instance. Its members follow the native vtable order, so inserting or
	/// reordering declarations would send calls to the wrong native method.
	/// </summary>
	[ComImport]
	[Guid("dc12a681-737f-11cf-884d-00aa004b2e24")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IWbemClassObject
	{
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetQualifierSet(out IWbemQualifierSet qualifierSet);

		/// <summary>
		/// Reads property name into value as a boxed VARIANT. The type parameter receives the CIM
		/// type code and flavor receives the property's origin flags. An unknown name yields a
		/// nonzero HRESULT, so check the return before using value.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Get([In] [MarshalAs(UnmanagedType.LPWStr)] string name, [In] int flags, out object value, out int type, out int flavor);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Put([In] [MarshalAs(UnmanagedType.LPWStr)] string name, [In] int flags, [In] object value, [In] int type);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Delete([In] [MarshalAs(UnmanagedType.LPWStr)] string name);

		/// <summary>
		/// Returns the property names as a SAFEARRAY of BSTRs, marshaled straight into a string
		/// array.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetNames([In] [MarshalAs(UnmanagedType.LPWStr)] string qualifierName, [In] int flags, [In] ref object qualifierValue, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] names);

		/// <summary>
		/// Starts the property walk that Next continues. EndEnumeration must follow once the walk
		/// is done.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int BeginEnumeration([In] int flags);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Next([In] int flags, [Out] [MarshalAs(UnmanagedType.BStr)] string name, out object value, out int type, out int flavor);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int EndEnumeration();

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetPropertyQualifierSet([In] [MarshalAs(UnmanagedType.LPWStr)] string property, out IWbemQualifierSet qualifierSet);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Clone(out IWbemClassObject copy);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetObjectText([In] int flags, [MarshalAs(UnmanagedType.BStr)] out string objectText);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int SpawnDerivedClass([In] int flags, out IWbemClassObject newClass);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int SpawnInstance([In] int flags, out IWbemClassObject newInstance);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int CompareTo([In] int flags, [In] IWbemClassObject compareTo);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetPropertyOrigin([In] [MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.BStr)] out string className);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int InheritsFrom([In] [MarshalAs(UnmanagedType.LPWStr)] string ancestor);

		/// <summary>
		/// Returns the input and output parameter signatures of a named method as further
		/// IWbemClassObject instances.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetMethod([In] [MarshalAs(UnmanagedType.LPWStr)] string name, [In] int flags, out IWbemClassObject inSignature, out IWbemClassObject outSignature);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int PutMethod([In] [MarshalAs(UnmanagedType.LPWStr)] string name, [In] int flags, [In] IWbemClassObject inSignature, [In] IWbemClassObject outSignature);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int DeleteMethod([In] [MarshalAs(UnmanagedType.LPWStr)] string name);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int BeginMethodEnumeration([In] int flags);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int NextMethod([In] int flags, [Out] [MarshalAs(UnmanagedType.BStr)] string name, out IWbemClassObject inSignature, out IWbemClassObject outSignature);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int EndMethodEnumeration();

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetMethodQualifierSet([In] [MarshalAs(UnmanagedType.LPWStr)] string method, out IWbemQualifierSet qualifierSet);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetMethodOrigin([In] [MarshalAs(UnmanagedType.LPWStr)] string methodName, [MarshalAs(UnmanagedType.BStr)] out string className);
	}

	/// <summary>
	/// A ComImport class with a Guid is a coclass, so constructing WbemLocator with new asks COM to
	/// create the locator object. Calls on it are routed through the IWbemLocator interface it
	/// implements.
	/// </summary>
	[ComImport]
	[Guid("cb8555cc-9128-11d1-ad9b-00c04fd8fdff")]
	internal class WbemLocator : IWbemLocator
	{
		/// <summary>
		/// InternalCall with extern makes the runtime forward the call to the COM object and not to
		/// a managed body. The parameter order matches IWbemLocator.ConnectServer.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		public virtual extern int ConnectServer(string networkResource, string userName, string userPassword, string locale, int wbemConnectOption, string authority, IWbemContext ctx, out F5CjyX5CqbgOdyMqmbn wbemServices);
	}

	/// <summary>
	/// Result handle for a semisynchronous WMI call. Each getter waits up to timeout for the
	/// outcome, and GetCallStatus passes back the call's final HRESULT through status.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("44aca675-e8fc-11d0-a07c-00c04fb68820")]
	internal interface IWbemCallResult
	{
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetResultObject([In] int timeout, out IWbemClassObject resultObject);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetResultString([In] int timeout, [MarshalAs(UnmanagedType.BStr)] out string resultString);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetResultServices([In] int timeout, out F5CjyX5CqbgOdyMqmbn services);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetCallStatus([In] int timeout, out int status);
	}

	/// <summary>
	/// Carries named values that go to providers along with a call. ConnectServer accepts one as
	/// ctx, and in WMI a null ctx means no extra context.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("44aca674-e8fc-11d0-a07c-00c04fb68820")]
	internal interface IWbemContext
	{
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Clone(out IWbemContext copy);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetNames([In] uint flags, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_EMPTY)] out nint names);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int BeginEnumeration([In] uint flags);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Next([In] uint flags, [MarshalAs(UnmanagedType.BStr)] out string name, out object value);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int EndEnumeration();

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int SetValue([In] [MarshalAs(UnmanagedType.LPWStr)] string name, [In] uint flags, [In] object value);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetValue([In] [MarshalAs(UnmanagedType.LPWStr)] string name, [In] uint flags, out object value);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int DeleteValue([In] [MarshalAs(UnmanagedType.LPWStr)] string name, [In] uint flags);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int DeleteAll();
	}

	/// <summary>
	/// A plain managed interface with no COM attributes. Its indexer looks up msnN8h5xQvpwC2we7sw
	/// values by name, and Properties exposes a further IPropertySource.
	/// </summary>
	internal interface IPropertySource
	{
		msnN8h5xQvpwC2we7sw this[string name] { get; }

		IPropertySource Properties { get; }
	}

	/// <summary>
	/// Callback that WMI invokes for asynchronous work such as NextAsync. Indicate delivers
	/// objectCount objects per call, and SetStatus reports completion along with the final result.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("7c857801-7381-11cf-884d-00aa004b2e24")]
	internal interface IWbemObjectSink
	{
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Indicate([In] int objectCount, [In] IWbemClassObject[] objects);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int SetStatus([In] int flags, [In] int result, [In] [MarshalAs(UnmanagedType.BStr)] string parameter, [In] IWbemClassObject objectParameter);
	}

	/// <summary>
	/// The COM interface behind WbemLocator's ConnectServer. Its string arguments are marshaled as
	/// BSTRs to match the native signature.
	/// </summary>
	[ComImport]
	[Guid("dc12a687-737f-11cf-884d-00aa004b2e24")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IWbemLocator
	{
		/// <summary>
		/// networkResource names the WMI namespace path, and in WMI a null userName and
		/// userPassword use the current security context. On success services receives the
		/// connected F5CjyX5CqbgOdyMqmbn. A nonzero return means services must not be used.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int ConnectServer([In] [MarshalAs(UnmanagedType.BStr)] string networkResource, [In] [MarshalAs(UnmanagedType.BStr)] string userName, [In] [MarshalAs(UnmanagedType.BStr)] string userPassword, [In] [MarshalAs(UnmanagedType.BStr)] string locale, [In] int securityFlags, [In] [MarshalAs(UnmanagedType.BStr)] string authority, [In] [MarshalAs(UnmanagedType.Interface)] IWbemContext ctx, [MarshalAs(UnmanagedType.Interface)] out F5CjyX5CqbgOdyMqmbn services);
	}

	/// <summary>
	/// Qualifier set for a class, property or method, obtained from the qualifier-set getters on
	/// IWbemClassObject.
	/// </summary>
	internal interface IWbemQualifierSet
	{
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int BeginEnumeration([In] int flags);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Delete([In] [MarshalAs(UnmanagedType.LPWStr)] string name);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int EndEnumeration();

		/// <summary>
		/// Reads qualifier name as a VARIANT plus its flavor flags. The HRESULT must be checked
		/// before value is used.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Get([In] [MarshalAs(UnmanagedType.LPWStr)] string name, [In] int flags, out object value, out int flavor);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int GetNames([In] int flags, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_EMPTY)] out nint names);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Next([In] int flags, [MarshalAs(UnmanagedType.BStr)] out string name, out object value, out int flavor);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Put([In] [MarshalAs(UnmanagedType.LPWStr)] string name, [In] object value, [In] int flavor);
	}
}

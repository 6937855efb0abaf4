/*
 * COM interop declarations for media sample buffers, exposing their length, capacity, raw data
 * pointer and, in the extended form, per-sample properties.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ZenriVel.CommonControls.Video.WMV
{
    [ComImport]
    [Guid("E1CD3524-03D7-11d2-9EED-006097D2D7CF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INSSBuffer {
        void GetLength(out uint pdwLength);
        void SetLength([In] uint dwLength);
        void GetMaxLength(out uint pdwLength);
        void GetBuffer(out nint ppdwBuffer);
        void GetBufferAndLength(out nint ppdwBuffer, out uint pdwLength);
    };
    
    [ComImport]
    [Guid("4F528693-1035-43fe-B428-757561AD3A68")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INSSBuffer2 : INSSBuffer {
        /// <summary>
        /// Base methods are declared again in the same order so the COM vtable slots line up;
        /// IUnknown interop interfaces do not inherit base slots.
        /// </summary>
        new void GetLength(out uint pdwLength);
        new void SetLength([In] uint dwLength);
        new void GetMaxLength(out uint pdwLength);
        new void GetBuffer(out nint ppdwBuffer);
        new void GetBufferAndLength(out nint ppdwBuffer, out uint pdwLength);
        void GetSampleProperties([In] uint cbProperties, out byte pbProperties);
        void SetSampleProperties([In] uint cbProperties, [In] ref byte pbProperties);
    };
}

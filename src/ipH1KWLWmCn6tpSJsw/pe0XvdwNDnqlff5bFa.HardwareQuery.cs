/*
 * Collects records of name/value properties in one of two ways: by running an external command and
 * parsing its text output, or by sending a query through COM interfaces and wrapping the
 * enumerator that comes back. SOyJy0wVE9 chooses the path from the static flag tmVRfeTx77J. On the
 * text path, RunCommand gets its arguments from BuildArguments, each blank-line-separated block of
 * name=value lines becomes a Ma1ghX58cM0dlylntnS, and the blocks are collected in a
 * hUeibi5G7PROtWolfsy. On the COM path, ai7Hio5RqmpsQyU9Zda holds the enumerator and yields
 * BGyeFy5rG4hANNH8D6X wrappers that read properties lazily and cache them. Both record types
 * implement iTllAC5QN9StYyomASJ with a string indexer, so callers read values by name either way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Diagnostics;

namespace ipH1KWLWmCn6tpSJsw
{
    internal partial class pe0XvdwNDnqlff5bFa : LicenseProvider
    {
    internal partial class vW6Xyu5g6q7stVR07nS
    {
        /// <summary>
        /// The concrete result type depends on tmVRfeTx77J. The text path returns a fully built
        /// in-memory list. The query path returns a disposable object that holds a COM enumerator
        /// and releases it on Dispose or finalization.
        /// </summary>
        public kDgq9a5yULFawvXmhLF SOyJy0wVE9()
        {
            if (!pe0XvdwNDnqlff5bFa.vW6Xyu5g6q7stVR07nS.tmVRfeTx77J)
            {
                hUeibi5G7PROtWolfsy records = new hUeibi5G7PROtWolfsy();
                // Output is trimmed of whitespace and CR/LF before splitting, so leading or
                // trailing blank lines cannot create empty blocks. Empty entries are kept because
                // blank lines mark record boundaries. Example: "A=1", "B=2", "", "A=3" joined by
                // Environment.NewLine yields two records, {A=1, B=2} and {A=3}.
                string[] lines = vW6Xyu5g6q7stVR07nS.RunCommand(this.TBbRfnbV5y4, this.wGTRf9bY0V1).Trim().Trim(new char[]
				{
					'\r',
					'\n'
				}).Split(new string[]
				{
					Environment.NewLine
				}, StringSplitOptions.None);
                Ma1ghX58cM0dlylntnS record = new Ma1ghX58cM0dlylntnS();
                for (int i = 0; i < lines.Length; i++)
                {
                    // Each line is trimmed again, so a line holding only spaces counts as blank
                    // and names and values lose surrounding spaces.
                    string line = lines[i].Trim().Trim(new char[]
					{
						'\r',
						'\n'
					});
                    bool isBlank = line.Length == 0;
                    if (isBlank)
                    {
                        // A record is stored only when it has at least one entry, so runs of
                        // consecutive blank lines add nothing.
                        bool hasValues = record.y1dJ95lhii.Count > 0;
                        if (hasValues)
                        {
                            records.RZyJljtBLF.Add(record);
                            record = new Ma1ghX58cM0dlylntnS();
                        }
                    }
                    else
                    {
                        // IndexOf returns -1 when there is no '=', and such lines are ignored.
                        // separator > 0 requires a non-empty name. separator + 1 < Length requires
                        // at least one character after '='. Example: "Name=" gives separator 4 and
                        // length 5, so it falls to the empty-value branch, while "=x" gives
                        // separator 0 and is skipped.
                        int separator = line.IndexOf('=');
                        bool hasValue = separator > 0 && separator + 1 < line.Length;
                        if (hasValue)
                        {
                            // Dictionary.Add throws ArgumentException if a name repeats within one
                            // block, and that exception leaves this method.
                            record.y1dJ95lhii.Add(line.Substring(0, separator), line.Substring(separator + 1));
                        }
                        else
                        {
                            bool hasName = separator > 0;
                            if (hasName)
                            {
                                // A name with nothing after '=' is stored as an empty string, so
                                // the indexer returns a wrapper instead of null and tells "present
                                // but empty" apart from "absent".
                                record.y1dJ95lhii.Add(line.Substring(0, separator), "");
                            }
                        }
                    }
                }
                // Because the output was trimmed at the start, the final block never has a blank
                // line after it and is only stored here.
                bool hasLastValues = record.y1dJ95lhii.Count > 0;
                if (hasLastValues)
                {
                    records.RZyJljtBLF.Add(record);
                }
                return records;
            }
            // The status returned by yM16kweEwx is ignored. If the query fails and enumerator
            // stays null, enumeration of the result simply yields nothing, since OIew5uXaiB
            // returns null for a null source.
            QjMJPs54ZDI0EYFvP5R enumerator = null;
            string query = this.TBbRfnbV5y4;
            // On this path wGTRf9bY0V1 replaces a fixed token inside the query, and it is checked
            // for null. The text path passes it unchecked as the filter.
            bool hasReplacement = this.wGTRf9bY0V1 != null && this.wGTRf9bY0V1.Length > 0;
            if (hasReplacement)
            {
                query = query.Replace(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(unchecked (-1274481614 - -776609753) ^ -497837771), this.wGTRf9bY0V1);
            }
            bool hasSuffix = this.z8ORflDQq4l != null && this.z8ORflDQq4l.Length > 0;
            if (hasSuffix)
            {
                // z8ORflDQq4l is appended after a fixed separator only on this path; the text path
                // never uses it.
                query = query + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(1669338065 ^ -967867923 ^ -1513126834) + this.z8ORflDQq4l;
            }
            // Flags 0 and a null context are passed, and the resulting enumerator comes back
            // through the out parameter.
            vW6Xyu5g6q7stVR07nS.dGrRfkJuERH.yM16kweEwx(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-10193281 ^ -10160015), query, 0, null, out enumerator);
            return new ai7Hio5RqmpsQyU9Zda
            {
                rEgJzvMISr = enumerator
            };
        }

        /// <summary>
        /// Replaces a fixed token in the query, appends fixed text, and adds the trimmed filter
        /// plus closing text only when the filter is non-empty. It then appends a final suffix and
        /// trims the result. filter must not be null, because its Length is read directly.
        /// </summary>
        private static string BuildArguments(string query, string filter)
        {
            query = query.Replace(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-1268088387 ^ -1268117697), pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(1686126377 << 2 ^ -1845448602));
            query += pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(~1783985079 ^ -1784020248);
            bool hasFilter = filter.Length > 0;
            if (hasFilter)
            {
                query = query + filter.Trim() + pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(205712463 ^ 205716029);
            }
            query += pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(unchecked (965179570 + 1980701915) ^ -1349117149);
            return query.Trim();
        }

        /// <summary>
        /// UseShellExecute must be false for output redirection to work, and CreateNoWindow keeps a
        /// console from appearing. ReadToEnd blocks until the child process closes its standard
        /// output.
        /// </summary>
        private static string RunCommand(string query, string filter)
        {
            return Process.Start(new ProcessStartInfo(pRX2r9p7wQ0K4WPhEW.vIRtpD5vF7kQ7qvOEa.zLr1vgYN9(-10193281 ^ -10159947))
            {
                Arguments = vW6Xyu5g6q7stVR07nS.BuildArguments(query, filter),
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            }).StandardOutput.ReadToEnd();
        }
    }

    /// <summary>
    /// One record parsed from command output. y1dJ95lhii maps trimmed names to raw string values.
    /// </summary>
    internal class Ma1ghX58cM0dlylntnS : iTllAC5QN9StYyomASJ
    {
        internal Dictionary<string, string> y1dJ95lhii;

        /// <summary>
        /// Returns null for a name that is not in the block, otherwise a new msnN8h5xQvpwC2we7sw
        /// wrapping the stored string, created on each access.
        /// </summary>
        public msnN8h5xQvpwC2we7sw this[string e]
        {
            get
            {
                string value;
                return this.y1dJ95lhii.TryGetValue(e, out value) ? new msnN8h5xQvpwC2we7sw(value) : null;
            }
        }

        /// <summary>
        /// Returns the same instance, so record[name] and record.Properties[name] read the same
        /// dictionary.
        /// </summary>
        public iTllAC5QN9StYyomASJ Properties
        {
            get
            {
                return this;
            }
        }

        public Ma1ghX58cM0dlylntnS()
        {
            global::ITN16nXv3teC2rDQNl.TAa8kcebhRAo7rrFV7.sDfRb9aCSyV();
            this.y1dJ95lhii = new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// Wraps one COM object produced by the query enumerator. Property values are fetched only when
    /// first requested and then cached in t7YJCVhDV2.
    /// </summary>
    internal class BGyeFy5rG4hANNH8D6X : iTllAC5QN9StYyomASJ, IDisposable
    {
        private readonly Tls83K5Z9PsTOf2cmtu wbemObject;

        private bool disposed;

        internal Dictionary<string, msnN8h5xQvpwC2we7sw> t7YJCVhDV2;

        public msnN8h5xQvpwC2we7sw this[string e]
        {
            get
            {
                msnN8h5xQvpwC2we7sw property;
                // Only successful reads are cached, so a missing or failed property is fetched
                // again on every access. Cached values are still served after Dispose, because the
                // cache is checked before ReadProperty.
                bool cached = this.t7YJCVhDV2.TryGetValue(e, out property);
                checked
                {
                    msnN8h5xQvpwC2we7sw result;
                    if (cached)
                    {
                        result = property;
                    }
                    else
                    {
                        object raw = this.ReadProperty(e);
                        bool missing = raw == null;
                        if (missing)
                        {
                            result = null;
                        }
                        else
                        {
                            property = new msnN8h5xQvpwC2we7sw(raw);
                            this.t7YJCVhDV2.Add(e, property);
                            result = property;
                        }
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Returns null once the wrapper is disposed or when it holds no COM object, so reads after
        /// Dispose never touch the released object.
        /// </summary>
        private object ReadProperty(string name)
        {
            bool unavailable = this.disposed || this.wbemObject == null;
            object result;
            if (unavailable)
            {
                result = null;
            }
            else
            {
                result = BGyeFy5rG4hANNH8D6X.vt2JKGbLZF(this.wbemObject, name);
            }
            return result;
        }

        /// <summary>
        /// Has three outcomes. A null object or a non-zero status from KrH32ZCI16 gives null. A
        /// successful read of null or DBNull gives an empty string. Anything else returns the raw
        /// value. This matches the text path, where "Name=" also yields an empty string instead of
        /// null.
        /// </summary>
        internal static object vt2JKGbLZF(Tls83K5Z9PsTOf2cmtu e, string f)
        {
            bool noObject = e == null;
            object result;
            if (noObject)
            {
                result = null;
            }
            else
            {
                object value;
                int type;
                int flavor;
                bool failed = e.KrH32ZCI16(f, 0, out value, out type, out flavor) != 0;
                if (failed)
                {
                    result = null;
                }
                else
                {
                    bool isEmpty = value == DBNull.Value || value == null;
                    if (isEmpty)
                    {
                        result = string.Empty;
                    }
                    else
                    {
                        result = value;
                    }
                }
            }
            return result;
        }

        public iTllAC5QN9StYyomASJ Properties
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// The flag is set before releasing, so repeated Dispose calls and the later finalizer
        /// release the COM object at most once. Exceptions from ReleaseComObject are swallowed.
        /// GC.SuppressFinalize is not called, so the finalizer still runs and finds the flag
        /// already set.
        /// </summary>
        public void Dispose()
        {
            bool alreadyDisposed = this.disposed;
            if (!alreadyDisposed)
            {
                this.disposed = true;
                try
                {
                    bool hasObject = this.wbemObject != null;
                    if (hasObject)
                    {
                        Marshal.ReleaseComObject(this.wbemObject);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Releases the COM object if the caller never disposed the wrapper.
        /// </summary>
        ~BGyeFy5rG4hANNH8D6X()
        {
            this.Dispose();
        }

        public BGyeFy5rG4hANNH8D6X(Tls83K5Z9PsTOf2cmtu e)
        {
            global::ITN16nXv3teC2rDQNl.TAa8kcebhRAo7rrFV7.sDfRb9aCSyV();
            this.t7YJCVhDV2 = new Dictionary<string, msnN8h5xQvpwC2we7sw>();
            this.wbemObject = e;
        }
    }

    /// <summary>
    /// In-memory result of the text path. Enumeration goes straight to the list's own enumerator,
    /// so changing RZyJljtBLF while enumerating throws InvalidOperationException.
    /// </summary>
    internal class hUeibi5G7PROtWolfsy : kDgq9a5yULFawvXmhLF, IEnumerable<iTllAC5QN9StYyomASJ>, IEnumerable
    {
        internal List<iTllAC5QN9StYyomASJ> RZyJljtBLF;

        public IEnumerator<iTllAC5QN9StYyomASJ> GetEnumerator()
        {
            return this.RZyJljtBLF.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.RZyJljtBLF.GetEnumerator();
        }

        public hUeibi5G7PROtWolfsy()
        {
            global::ITN16nXv3teC2rDQNl.TAa8kcebhRAo7rrFV7.sDfRb9aCSyV();
            this.RZyJljtBLF = new List<iTllAC5QN9StYyomASJ>();
        }
    }

    /// <summary>
    /// Owns the COM enumerator from the query. Each GetEnumerator call builds a new
    /// DfkHdY5OOw2DNmQevVk over the same rEgJzvMISr, and that constructor calls Reset, so starting
    /// a second enumeration rewinds any first one still in progress.
    /// </summary>
    internal class ai7Hio5RqmpsQyU9Zda : kDgq9a5yULFawvXmhLF, IEnumerable<iTllAC5QN9StYyomASJ>, IEnumerable, IDisposable
    {
        private bool disposed;

        internal QjMJPs54ZDI0EYFvP5R rEgJzvMISr;

        public IEnumerator<iTllAC5QN9StYyomASJ> GetEnumerator()
        {
            return new DfkHdY5OOw2DNmQevVk(this.rEgJzvMISr);
        }

        /// <summary>
        /// Releases the shared COM enumerator once. Enumerators obtained earlier keep their
        /// reference but cannot use it after this.
        /// </summary>
        public void Dispose()
        {
            bool alreadyDisposed = this.disposed;
            if (!alreadyDisposed)
            {
                this.disposed = true;
                bool hasEnumerator = this.rEgJzvMISr != null;
                if (hasEnumerator)
                {
                    try
                    {
                        Marshal.ReleaseComObject(this.rEgJzvMISr);
                    }
                    catch
                    {
                    }
                }
            }
        }

        ~ai7Hio5RqmpsQyU9Zda()
        {
            this.Dispose();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new DfkHdY5OOw2DNmQevVk(this.rEgJzvMISr);
        }

        public ai7Hio5RqmpsQyU9Zda()
        {
            global::ITN16nXv3teC2rDQNl.TAa8kcebhRAo7rrFV7.sDfRb9aCSyV();
        }
    }

    /// <summary>
    /// Pulls objects one at a time from the shared COM enumerator. It does not own that enumerator;
    /// ai7Hio5RqmpsQyU9Zda releases it.
    /// </summary>
    internal class DfkHdY5OOw2DNmQevVk : IEnumerator<iTllAC5QN9StYyomASJ>, IEnumerator, IDisposable
    {
        private bool disposed;

        private iTllAC5QN9StYyomASJ current;

        private readonly QjMJPs54ZDI0EYFvP5R source;

        internal DfkHdY5OOw2DNmQevVk(QjMJPs54ZDI0EYFvP5R e)
        {
            global::ITN16nXv3teC2rDQNl.TAa8kcebhRAo7rrFV7.sDfRb9aCSyV();
            // Current stays null until the first successful MoveNext. The source is rewound so
            // enumeration starts from the first result.
            this.Current = null;
            this.source = e;
            bool hasSource = e != null;
            if (hasSource)
            {
                e.Reset();
            }
        }

        public iTllAC5QN9StYyomASJ Current
        {
            get
            {
                return this.current;
            }
            private set
            {
                this.current = value;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }

        /// <summary>
        /// Each success wraps the fetched object in a new BGyeFy5rG4hANNH8D6X. The previous Current
        /// is not disposed here, so its COM object is released only when the caller disposes it or
        /// its finalizer runs. After Dispose this always returns false.
        /// </summary>
        public bool MoveNext()
        {
            bool active = !this.disposed;
            checked
            {
                if (active)
                {
                    Tls83K5Z9PsTOf2cmtu nextObject = DfkHdY5OOw2DNmQevVk.OIew5uXaiB(this.source);
                    bool found = nextObject != null;
                    if (found)
                    {
                        this.Current = new BGyeFy5rG4hANNH8D6X(nextObject);
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Asks the source for one object, passing -1 and 1. The status and returned count are
        /// ignored, and the end of results is detected only by a null out object.
        /// </summary>
        internal static Tls83K5Z9PsTOf2cmtu OIew5uXaiB(QjMJPs54ZDI0EYFvP5R e)
        {
            bool noSource = e == null;
            Tls83K5Z9PsTOf2cmtu result;
            if (noSource)
            {
                result = null;
            }
            else
            {
                Tls83K5Z9PsTOf2cmtu nextObject;
                uint returned;
                e.vAA3IDyy3p(-1, 1u, out nextObject, out returned);
                result = nextObject;
            }
            return result;
        }

        public void Reset()
        {
            bool canReset = !this.disposed && this.source != null;
            if (canReset)
            {
                this.source.Reset();
            }
        }

        /// <summary>
        /// Only marks this enumerator finished. The shared source is left alone because the owning
        /// collection releases it.
        /// </summary>
        public void Dispose()
        {
            bool active = !this.disposed;
            if (active)
            {
                this.disposed = true;
            }
        }
    }

    /// <summary>
    /// The attribute names the outer class as license provider. LicenseManager.Validate asks that
    /// provider for a license for the given type and throws LicenseException when none is granted.
    /// </summary>
    [LicenseProvider(typeof(pe0XvdwNDnqlff5bFa))]
    private class I4jExtRf2Prm8UUv7r04
    {
        private void Validate()
        {
            LicenseManager.Validate(typeof(pe0XvdwNDnqlff5bFa));
        }

        public I4jExtRf2Prm8UUv7r04()
        {
            global::ITN16nXv3teC2rDQNl.TAa8kcebhRAo7rrFV7.sDfRb9aCSyV();
        }
    }

    /// <summary>
    /// License object storing an owner object and a key string. LicenseKey returns the stored key,
    /// and Dispose holds nothing to release.
    /// </summary>
    private class C99iLvRfdFQTEhfkmK5I : License
    {
        private object owner;

        private string licenseKey;

        public C99iLvRfdFQTEhfkmK5I(object e, string f)
        {
            global::ITN16nXv3teC2rDQNl.TAa8kcebhRAo7rrFV7.sDfRb9aCSyV();
            this.owner = e;
            this.licenseKey = f;
        }

        public override string LicenseKey
        {
            get
            {
                return this.licenseKey;
            }
        }

        public override void Dispose()
        {
        }
    }

    /// <summary>
    /// Constructing this schedules PhwRfLPs4AJ through a Timer kept in a static field. The first
    /// callback comes after 90000 ms, with a 30000 ms period after that. A second instance
    /// overwrites the field, and the earlier timer is no longer referenced from it.
    /// </summary>
    private class qkenS0Rfv9Psfn82DFWt
    {
        internal static Timer Q3GRfZTLBfF;

        public qkenS0Rfv9Psfn82DFWt()
        {
            global::ITN16nXv3teC2rDQNl.TAa8kcebhRAo7rrFV7.sDfRb9aCSyV();
            qkenS0Rfv9Psfn82DFWt.Q3GRfZTLBfF = new Timer(new TimerCallback(this.PhwRfLPs4AJ), null, 90000, 30000);
        }

        internal void PhwRfLPs4AJ(object state)
        {
            // Disposing the timer first stops the 30000 ms repeats, so the work normally runs
            // once. Any exception from the call below is swallowed, so the timer thread never sees
            // it.
            qkenS0Rfv9Psfn82DFWt.Q3GRfZTLBfF.Dispose();
            try
            {
                pe0XvdwNDnqlff5bFa.rH7VkbiR2n(pe0XvdwNDnqlff5bFa.wt4VW0mffI(), 1);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// COM coclass import: creating it with new activates the COM object registered under this
    /// CLSID. ConnectServer matches the WMI locator's signature, and PreserveSig makes it return
    /// the status code instead of throwing.
    /// </summary>
    [ComImport]
    [Guid("4590f811-1d3a-11d0-891f-00aa004b2e24")]
    internal class C1FxYL5BqLEQXJCPWmD : pn4NBt59nMMyx0MrRo5
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int ConnectServer(string networkResource, string userName, string userPassword, string locale, int wbemConnectOption, string authority, h9l0vm5nBUG3or3P038 ctx, out F5CjyX5CqbgOdyMqmbn wbemServices);
    }

    /// <summary>
    /// COM calls go by vtable slot, so these members must stay in exactly this order and count;
    /// their names do not matter. Each one returns its HRESULT as an int instead of raising an
    /// exception.
    /// </summary>
    [ComImport]
    [Guid("9556dc99-828c-11cf-a37e-00aa003240c7")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface F5CjyX5CqbgOdyMqmbn
    {
        [PreserveSig]
        int cmr3maYno9([MarshalAs(UnmanagedType.BStr), In] string p0, [In] int p1, [In] h9l0vm5nBUG3or3P038 p2, out F5CjyX5CqbgOdyMqmbn p3, out euQWZb5jqTghjvAKwrA p4);

        [PreserveSig]
        int gk73Kf8D9h([In] ogRSIo5mKT9OSEGIGT5 p0);

        [PreserveSig]
        int EOh3CnDhUi([In] int p0, out ogRSIo5mKT9OSEGIGT5 p1);

        [PreserveSig]
        int LIQ3BRChbs([MarshalAs(UnmanagedType.BStr), In] string p0, [In] int p1, [In] h9l0vm5nBUG3or3P038 p2, out Tls83K5Z9PsTOf2cmtu p3, out euQWZb5jqTghjvAKwrA p4);

        [PreserveSig]
        int LJA3EngTVi([MarshalAs(UnmanagedType.BStr), In] string p0, [In] int p1, [In] h9l0vm5nBUG3or3P038 p2, [In] ogRSIo5mKT9OSEGIGT5 p3);

        [PreserveSig]
        int RAS3lyQxSG([In] Tls83K5Z9PsTOf2cmtu p0, [In] int p1, [In] h9l0vm5nBUG3or3P038 p2, out euQWZb5jqTghjvAKwrA p3);

        [PreserveSig]
        int tkK3z3XeX4([In] Tls83K5Z9PsTOf2cmtu p0, [In] int p1, [In] h9l0vm5nBUG3or3P038 p2, [In] ogRSIo5mKT9OSEGIGT5 p3);

        [PreserveSig]
        int YFS6ajgDMv([MarshalAs(UnmanagedType.BStr), In] string p0, [In] int p1, [In] h9l0vm5nBUG3or3P038 p2, out euQWZb5jqTghjvAKwrA p3);

        [PreserveSig]
        int sFN65uN4np([MarshalAs(UnmanagedType.BStr), In] string p0, [In] int p1, [In] h9l0vm5nBUG3or3P038 p2, [In] ogRSIo5mKT9OSEGIGT5 p3);

        [PreserveSig]
        int ysj6pUb1XG([MarshalAs(UnmanagedType.BStr), In] string p0, [In] int p1, [In] h9l0vm5nBUG3or3P038 p2, out QjMJPs54ZDI0EYFvP5R p3);

        [PreserveSig]
        int BNK6VfLcK0([MarshalAs(UnmanagedType.BStr), In] string p0, [In] int p1, [In] h9l0vm5nBUG3or3P038 p2, [In] ogRSIo5mKT9OSEGIGT5 p3);

        [PreserveSig]
        int MAd6Txqus6([In] Tls83K5Z9PsTOf2cmtu p0, [In] int p1, [In] h9l0vm5nBUG3or3P038 p2, out euQWZb5jqTghjvAKwrA p3);

        [PreserveSig]
        int bZI6NpWGjx([In] Tls83K5Z9PsTOf2cmtu p0, [In] int p1, [In] h9l0vm5nBUG3or3P038 p2, [In] ogRSIo5mKT9OSEGIGT5 p3);

        [PreserveSig]
        int rBB6qNAms6([MarshalAs(UnmanagedType.BStr), In] string p0, [In] int p1, [In] h9l0vm5nBUG3or3P038 p2, out euQWZb5jqTghjvAKwrA p3);

        [PreserveSig]
        int cJK6ca1FKR([MarshalAs(UnmanagedType.BStr), In] string p0, [In] int p1, [In] h9l0vm5nBUG3or3P038 p2, [In] ogRSIo5mKT9OSEGIGT5 p3);

        [PreserveSig]
        int wnk6FapGXc([MarshalAs(UnmanagedType.BStr), In] string p0, [In] int p1, [In] h9l0vm5nBUG3or3P038 p2, out QjMJPs54ZDI0EYFvP5R p3);

        [PreserveSig]
        int bi36h3LtaV([MarshalAs(UnmanagedType.BStr), In] string p0, [In] int p1, [In] h9l0vm5nBUG3or3P038 p2, [In] ogRSIo5mKT9OSEGIGT5 p3);

        /// <summary>
        /// This is the slot SOyJy0wVE9 uses to run its query. It takes two strings, a flag value
        /// and a context, and returns the result enumerator through p4.
        /// </summary>
        [PreserveSig]
        int yM16kweEwx([MarshalAs(UnmanagedType.BStr), In] string p0, [MarshalAs(UnmanagedType.BStr), In] string p1, [In] int p2, [In] h9l0vm5nBUG3or3P038 p3, out QjMJPs54ZDI0EYFvP5R p4);

        [PreserveSig]
        int DwG6Wf8g41([MarshalAs(UnmanagedType.BStr), In] string p0, [MarshalAs(UnmanagedType.BStr), In] string p1, [In] int p2, [In] h9l0vm5nBUG3or3P038 p3, [In] ogRSIo5mKT9OSEGIGT5 p4);

        [PreserveSig]
        int lgD6Mkhx6Y([MarshalAs(UnmanagedType.BStr), In] string p0, [MarshalAs(UnmanagedType.BStr), In] string p1, [In] int p2, [In] h9l0vm5nBUG3or3P038 p3, out QjMJPs54ZDI0EYFvP5R p4);

        [PreserveSig]
        int ndp6enDQ3Y([MarshalAs(UnmanagedType.BStr), In] string p0, [MarshalAs(UnmanagedType.BStr), In] string p1, [In] int p2, [In] h9l0vm5nBUG3or3P038 p3, [In] ogRSIo5mKT9OSEGIGT5 p4);

        [PreserveSig]
        int qRl6X6ZYKF([MarshalAs(UnmanagedType.BStr), In] string p0, [MarshalAs(UnmanagedType.BStr), In] string p1, [In] int p2, [In] h9l0vm5nBUG3or3P038 p3, [In] Tls83K5Z9PsTOf2cmtu p4, out Tls83K5Z9PsTOf2cmtu p5, out euQWZb5jqTghjvAKwrA p6);

        [PreserveSig]
        int puU6skX9aT([MarshalAs(UnmanagedType.BStr), In] string p0, [MarshalAs(UnmanagedType.BStr), In] string p1, [In] int p2, [In] h9l0vm5nBUG3or3P038 p3, [In] Tls83K5Z9PsTOf2cmtu p4, [In] ogRSIo5mKT9OSEGIGT5 p5);
    }
    }
}

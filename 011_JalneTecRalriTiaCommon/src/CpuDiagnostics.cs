using System.Runtime.Intrinsics;
using System.Runtime.Intrinsics.X86;

using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace JalneTec.RalriTia.Common
{
    // Point-in-time CPU diagnostic data. Field strings are null when unavailable.
    public static class CpuDiagnostics
    {
        // Runtime setting name prefixes reported when set through DOTNET_* or COMPlus_* variables.
        static readonly string[] RuntimeOverridePrefixes = { "Enable", "Tiered", "TC_", "ReadyToRun", "PreferredVectorBitWidth", "OSR_", "JitStress", "gc" };

        /// <summary>
        /// Safe returns null on failure, so every field may be null except those coalesced to an
        /// empty string here.
        /// </summary>
        public static CpuDiagnosticsInfo Collect()
        {
            // Read once and passed to GetHypervisor, which falls back to the cpuinfo "hypervisor"
            // flag when CPUID is unavailable.
            string cpuFlags = Safe(GetCpuFlags);

            return new CpuDiagnosticsInfo
            {
                Hypervisor = Safe(() => GetHypervisor(cpuFlags)),
                RuntimeVersion = RuntimeInformation.FrameworkDescription,
                InstructionSets = Safe(GetInstructionSets) ?? string.Empty,
                CpuFlags = cpuFlags,
                RuntimeOverrides = Safe(GetRuntimeOverrides) ?? string.Empty
            };
        }

        // Figure reads are best-effort; a failure omits the figure rather than the report.
        static string Safe(Func<string> read)
        {
            try { return read(); } catch { return null; }
        }

        static string GetHypervisor(string cpuFlags)
        {
            // CPUID leaf 1 ECX[31] is the hypervisor-present bit.
            if (X86Base.IsSupported)
            {
                // Bit 31 is the sign bit of the int, so the mask is tested against zero rather
                // than compared for being positive.
                if ((X86Base.CpuId(1, 0).Ecx & (1 << 31)) == 0)
                    return "none";

                // Leaf 0x40000000 holds the 12-byte vendor signature across EBX, ECX, EDX.
                (_, int ebx, int ecx, int edx) = X86Base.CpuId(0x40000000, 0);
                // BitConverter writes in machine byte order; on the little-endian x86 hosts this
                // branch runs on, that matches register byte order.
                byte[] signature = new byte[12];
                BitConverter.TryWriteBytes(signature.AsSpan(0, 4), ebx);
                BitConverter.TryWriteBytes(signature.AsSpan(4, 4), ecx);
                BitConverter.TryWriteBytes(signature.AsSpan(8, 4), edx);

                // Unused trailing signature bytes are zero, so NULs are trimmed before whitespace.
                string type = Encoding.ASCII.GetString(signature).TrimEnd('\0').Trim();
                string dmiModel = GetDmiModel();

                if (string.IsNullOrEmpty(type))
                    type = "unknown";

                // On non-Linux hosts GetDmiModel is null, so only the CPUID vendor string is
                // returned.
                return dmiModel == null ? type : $"{type} ({dmiModel})";
            }

            // Linux without CPUID: sysfs reports the active hypervisor, typically "kvm" or "xen".
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                // Exists followed by a read can still throw if the file disappears; Safe in
                // Collect absorbs that.
                if (File.Exists("/sys/hypervisor/type"))
                    return File.ReadAllText("/sys/hypervisor/type").Trim();

                // No dedicated file; the cpuinfo flag is the only signal.
                if (cpuFlags != null && cpuFlags.Split(' ').Contains("hypervisor"))
                    return GetDmiModel() ?? "unknown";
            }

            // Null means unknown, which is distinct from "none"; "none" is only returned when
            // CPUID reports no hypervisor.
            return null;
        }

        // DMI vendor and product name; Linux only.
        static string GetDmiModel()
        {
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                return null;

            try
            {
                string vendor = File.ReadAllText("/sys/class/dmi/id/sys_vendor").Trim();
                string product = File.ReadAllText("/sys/class/dmi/id/product_name").Trim();
                // When one file is empty the outer Trim drops the stray space; when both are empty
                // the result is null.
                string model = (vendor + " " + product).Trim();

                return model.Length > 0 ? model : null;
            }
            catch { return null; }
        }

        static string GetInstructionSets()
        {
            List<string> sets = new();

            // IsSupported excludes sets the OS does not save across context switches (AVX on
            // old Linux kernels), so this reflects what the runtime can actually emit.
            if (RuntimeInformation.ProcessArchitecture is Architecture.X64 or Architecture.X86)
            {
                Add("SSE4.2", Sse42.IsSupported);
                Add("POPCNT", Popcnt.IsSupported);
                Add("AVX", Avx.IsSupported);
                Add("AVX2", Avx2.IsSupported);
                Add("FMA", Fma.IsSupported);
                Add("BMI2", Bmi2.IsSupported);
                Add("AVX512F", Avx512F.IsSupported);
                Add("AVX512BW", Avx512BW.IsSupported);
                Add("AVX512CD", Avx512CD.IsSupported);
                Add("AVX512DQ", Avx512DQ.IsSupported);
                Add("AVX512VL", Avx512F.VL.IsSupported);
                Add("AVX512VBMI", Avx512Vbmi.IsSupported);
                Add("AVX10.1", Avx10v1.IsSupported);
            }
            else if (RuntimeInformation.ProcessArchitecture == Architecture.Arm64)
            {
                Add("AdvSimd", System.Runtime.Intrinsics.Arm.AdvSimd.IsSupported);
                Add("AES", System.Runtime.Intrinsics.Arm.Aes.IsSupported);
                Add("CRC32", System.Runtime.Intrinsics.Arm.Crc32.IsSupported);
                Add("DP", System.Runtime.Intrinsics.Arm.Dp.IsSupported);
                Add("RDM", System.Runtime.Intrinsics.Arm.Rdm.IsSupported);
                Add("SHA256", System.Runtime.Intrinsics.Arm.Sha256.IsSupported);
            }

            // Only the widest accelerated width is reported, so "512" implies nothing about 256
            // here.
            string vectors = Vector512.IsHardwareAccelerated ? "512"
                : Vector256.IsHardwareAccelerated ? "256"
                : Vector128.IsHardwareAccelerated ? "128" : "none";

            // Example output: "SSE4.2 POPCNT AVX AVX2, vectors 256-bit"; other architectures yield
            // "none, vectors ...".
            return (sets.Count > 0 ? string.Join(' ', sets) : "none") + $", vectors {vectors}-bit";

            void Add(string name, bool supported) { if (supported) sets.Add(name); }
        }

        // CPU flag line from /proc/cpuinfo; Linux only.
        static string GetCpuFlags()
        {
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                return null;

            // Only the first matching line, from the first processor, is used; the rest are
            // assumed to be identical.
            foreach (string line in File.ReadLines("/proc/cpuinfo"))
            {
                // "flags" on x86/x64, "Features" on ARM64.
                if (line.StartsWith("flags") || line.StartsWith("Features"))
                    return line.Split(':', 2)[1].Trim();
            }

            return null;
        }

        // Collects DOTNET_* / COMPlus_* environment variables whose setting name starts with
        // one of RuntimeOverridePrefixes, sorted ordinally.
        static string GetRuntimeOverrides()
        {
            List<string> found = new();

            foreach (System.Collections.DictionaryEntry entry in Environment.GetEnvironmentVariables())
            {
                // Example: with "DOTNET_TieredPGO=0", the setting is "TieredPGO", which matches
                // the "Tiered" prefix.
                string key = entry.Key?.ToString() ?? string.Empty;
                string setting =
                    key.StartsWith("DOTNET_", StringComparison.OrdinalIgnoreCase) ? key.Substring(7) :
                    key.StartsWith("COMPlus_", StringComparison.OrdinalIgnoreCase) ? key.Substring(8) :
                    string.Empty;

                if (setting.Length > 0 && RuntimeOverridePrefixes.Any(p => setting.StartsWith(p, StringComparison.OrdinalIgnoreCase)))
                    found.Add($"{key}={entry.Value}");
            }

            // Environment enumeration order is unspecified, so sorting keeps reports comparable
            // between runs.
            found.Sort(StringComparer.Ordinal);
            return found.Count > 0 ? string.Join(' ', found) : "none";
        }
    }
}

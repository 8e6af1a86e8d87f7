/*
 * Wraps a double count of milliseconds in a value type so that durations and timestamps carry
 * their unit. Constructors and factories take a TimeSpan, seconds or raw milliseconds. The
 * operators do arithmetic and comparison on the underlying double. Converting from TimeSpan is
 * implicit, while converting from double, to double and to TimeSpan is explicit. Because it is a
 * record struct, equality compares InternalValue.
 */
using System;
using System.Diagnostics;
namespace JalneTec.WelvaLio.Contract;

[DebuggerStepThrough]
[DebuggerDisplay($"{{{nameof(ToString)}(),nq}}")]
public readonly record struct Milliseconds(double InternalValue) : IComparable<Milliseconds>, IComparable
{
    public Milliseconds(TimeSpan input) : this(input.TotalMilliseconds) { }

    public static readonly Milliseconds Zero = new(0);
    public static readonly Milliseconds One = new(1);

    /// <summary>
    /// A sentinel of -1. Nothing in this type treats it specially, so arithmetic and comparisons
    /// handle it like any other negative value.
    /// </summary>
    public static readonly Milliseconds Invalid = new(-1d);

    public static implicit operator Milliseconds(TimeSpan ts) => new(ts);
    /// <summary>
    /// Seconds are scaled by 1000, so FromS(1.5) gives 1500ms.
    /// </summary>
    public static Milliseconds FromS(double value) => new(value * 1000);
    public static Milliseconds FromMS(double value) => new(value);
    /// <summary>
    /// This nullable overload passes null through instead of turning it into Zero.
    /// </summary>
    public static Milliseconds? FromMS(double? value) => value == null ? null : new Milliseconds(value.Value);
    public static explicit operator Milliseconds(double value) => new(value);
    public static explicit operator double(Milliseconds ms) => ms.InternalValue;

    public static explicit operator TimeSpan(Milliseconds ms) => TimeSpan.FromMilliseconds(ms.InternalValue);

    public static Milliseconds operator +(Milliseconds left, Milliseconds right) { return new(left.InternalValue + right.InternalValue); }
    public static Milliseconds operator -(Milliseconds left, Milliseconds right) { return new(left.InternalValue - right.InternalValue); }
    public static Milliseconds operator *(Milliseconds ms, double factor) { return new(ms.InternalValue * factor); }
    public static Milliseconds operator /(Milliseconds ms, double divisor) { return new(ms.InternalValue / divisor); }
    /// <summary>
    /// Dividing two durations returns their plain ratio wrapped as Milliseconds: 500ms / 250ms
    /// gives InternalValue 2.
    /// </summary>
    public static Milliseconds operator /(Milliseconds ms, Milliseconds divisor) { return new(ms.InternalValue / divisor.InternalValue); }
    public static Milliseconds operator *(Milliseconds ms, Milliseconds factor) { return new(ms.InternalValue * factor.InternalValue); }

    public static bool operator <(Milliseconds left, Milliseconds right) { return left.InternalValue < right.InternalValue; }
    public static bool operator >(Milliseconds left, Milliseconds right) { return left.InternalValue > right.InternalValue; }
    public static bool operator <=(Milliseconds left, Milliseconds right) { return left.InternalValue <= right.InternalValue; }
    public static bool operator >=(Milliseconds left, Milliseconds right) { return left.InternalValue >= right.InternalValue; }

    public int CompareTo(Milliseconds other) => InternalValue.CompareTo(other.InternalValue);

    /// <summary>
    /// Non-generic comparison: null sorts before every value (returns 1), and any object that is
    /// not a Milliseconds throws ArgumentException.
    /// </summary>
    public int CompareTo(object obj) {
        if (obj == null) return 1;

        if (obj is Milliseconds) {
            var other = (Milliseconds)obj;
            return CompareTo(other);
        }
        throw new ArgumentException("Object must be of type Milliseconds");
    }

    public double ToSeconds() => InternalValue / 1000d;
    public Milliseconds Abs() => new Milliseconds(Math.Abs(InternalValue));
    public Milliseconds Floor() => new Milliseconds(Math.Floor(InternalValue));
    /// <summary>
    /// Uses 10,000 ticks per millisecond, and the cast truncates toward zero, so 1.23456ms gives
    /// 12345 ticks.
    /// </summary>
    public long Ticks => (long)(InternalValue * TimeSpan.TicksPerMillisecond);
    public TimeSpan TimeSpan => TimeSpan.FromMilliseconds(InternalValue);
    /// <summary>
    /// The N0 format rounds to whole milliseconds and adds culture group separators, so 1234.6
    /// shows as 1,235ms in an English culture.
    /// </summary>
    public override string ToString() => $"{InternalValue:N0}ms";
    public string ToString(string format) => $"{InternalValue.ToString(format)}ms";
    /// <summary>
    /// Returns the larger of this value and min, where min defaults to Zero: -5ms.ClampMin() gives
    /// 0ms, and 3ms.ClampMin(10ms) gives 10ms.
    /// </summary>
    public Milliseconds ClampMin(Milliseconds? min=null) => this < (min ?? Zero) ? (min ?? Zero) : this;
}

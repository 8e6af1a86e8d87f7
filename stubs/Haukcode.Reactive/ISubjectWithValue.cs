// Stand-in for Haukcode.Reactive's ISubjectWithValue: a subject that holds its current value.
namespace Haukcode.Reactive.Subjects;

using System.Reactive.Subjects;
using Haukcode.Reactive.Linq;

public interface ISubjectWithValue<T> : ISubject<T>, IObservableWithValue<T>
{
}

/*
 * Base for modifiers linked to an optional preset; subclasses implement Reset and report changed
 * function ids through a lazily created subject.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace JalneTec.RalriTia.BusinessObject
{
    public abstract class BaseModifier
    {
        private Subject<string> valueChangedSubject;

        public int? PresetId { get; set; }

        public string PresetCode { get; set; }

        public bool IsDirect { get; set; }

        /// <summary>
        /// Abstract method to be implemented by derived classes to reset their state.
        /// </summary>
        public abstract void Reset();

        public IObservable<string> ValueChanged
        {
            get
            {
                // The subject is created on the first read of ValueChanged, so anything raised
                // before that is dropped.
                return (valueChangedSubject ??= new Subject<string>()).AsObservable();
            }
        }

        protected void RaiseValueChanged(string functionId)
        {
            valueChangedSubject?.OnNext(functionId);
        }

    }
}

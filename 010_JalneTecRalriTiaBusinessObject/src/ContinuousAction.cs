namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// What a fader, encoder or knob drives, and the range its input is scaled into.
    /// </summary>
    public class ContinuousAction : DataEntity
    {
        public int ContinuousActionId { get; set; }

        public ContinuousActionTarget Target { get; set; }

        public string TargetCode { get; set; }

        public double MinValue { get; set; }

        public double MaxValue { get; set; } = 1.0;

        public bool Inverted { get; set; }

        public int Loop { get; set; }
    }
}

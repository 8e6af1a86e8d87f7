/*
 * Stores a Timeline as its id, name and code. The constructor copies these from a live Timeline,
 * and GetTimeline builds a new Timeline from the stored name and code.
 */
using UnitsNet;

namespace JalneTec.RalriTia.BusinessObject.Storage
{
    public class TimelineVersion1
    {
        public int TimelineId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }

        /// <summary>
        /// The empty constructor lets the object be created first and then filled through its
        /// property setters.
        /// </summary>
        public TimelineVersion1() { }
        
        public TimelineVersion1(Timeline input)
        {
            TimelineId = input.TimelineId;
            Name = input.Name;
            Code = input.Code;
        }
        
        public Timeline GetTimeline()
        {
            return new Timeline()
            {
                Name = this.Name,
                Code = this.Code
            };
        }
    }
}

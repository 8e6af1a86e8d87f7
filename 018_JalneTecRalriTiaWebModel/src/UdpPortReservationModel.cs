/*
 * Holds a UDP port number with its owner kind as text, an optional control surface id and a
 * description.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace JalneTec.RalriTia.WebModel
{
	public class UdpPortReservationModel
	{
		public int Port { get; set; }
		public string OwnerKind { get; set; }
		public int? ControlSurfaceId { get; set; }
		public string Description { get; set; }
	}
}

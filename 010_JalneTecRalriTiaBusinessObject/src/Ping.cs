/*
 * Holds only an optional host name.
 */
namespace JalneTec.RalriTia.BusinessObject;

public class Ping
{
	public String? HostName { get; set; }
}

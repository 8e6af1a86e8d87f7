/*
 * Holds a job's identifier, type, status and result as plain strings.
 */
namespace JalneTec.RalriTia.Models;

public class JobStatusModel
{
    public string JobId { get; set; }
    public string JobType { get; set; }
    public string JobStatus { get; set; }
    public string Result { get; set; }
}

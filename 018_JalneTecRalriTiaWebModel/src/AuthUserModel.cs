/*
 * Holds a user's integer id, name and role name as plain settable properties.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class AuthUserModel
  {
    public int UserId { get; set; }
    public string Name { get; set; }
    public string RoleName { get; set; }
  }
}

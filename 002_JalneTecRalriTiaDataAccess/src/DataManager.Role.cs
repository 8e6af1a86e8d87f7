/// manage Role RolePermissions table data
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using Role = JalneTec.RalriTia.BusinessObject.Role;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;
namespace JalneTec.RalriTia.DataAccess
{
    public partial class DataManager
    {
        public async Task<Role> GetRole(int roleId)
        {
            using var db = GetDbContext();
            // SingleAsync throws when no role has this id, rather than returning null.
            return Transform.Role(await db.Role.Where(x => x.RoleId == roleId).SingleAsync());
        }

    }
}

/*
 * Stores one type record per device id and reads it back. The type is written as an upper-cased
 * enum name and parsed back without regard to case. Updates insert a missing row and refresh the
 * verification time on each call.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using Microsoft.EntityFrameworkCore;

namespace JalneTec.RalriTia.DataAccess;

public partial class DataManager
{
    public async Task<BusinessObject.DeviceDetails?> GetDeviceDetails(string deviceId)
    {
        using MainDbContext db = GetDbContext(true);
        DataModel.DeviceDetails? dm = await db.DeviceDetails
            .Where(x => x.DeviceId == deviceId).SingleOrDefaultAsync();
        if (dm == null)
            return null;

        // Enum.Parse ignores case, so the upper-cased stored text maps back to the enum; text that
        // names no DeviceDetailTypes member throws.
        return new BusinessObject.DeviceDetails
        {
            DeviceId = dm.DeviceId,
            Type = Enum.Parse<DeviceDetailTypes>(dm.Type, true)
        };
    }

    public async Task UpdateDeviceDetails(BusinessObject.DeviceDetails details)
    {
        using MainDbContext db = GetDbContext();
        DataModel.DeviceDetails? deviceDetails = await db.DeviceDetails
            .Where(x => x.DeviceId == details!.DeviceId)
            .SingleOrDefaultAsync();

        // A first-seen device gets its Created time only here, and later calls keep it.
        if (deviceDetails == null)
        {
            deviceDetails = new DataModel.DeviceDetails
            {
                Created = DateTimeOffset.UtcNow,
                DeviceId = details!.DeviceId
            };
            db.DeviceDetails.Add(deviceDetails);
        }

        // LastVerified and Type are set on both the new and the existing row, so every call counts
        // as a fresh verification.
        deviceDetails.LastVerified = DateTimeOffset.UtcNow;
        deviceDetails.Type = details!.Type.ToString().ToUpper();

        await db.SaveChangesAsync();
    }
}

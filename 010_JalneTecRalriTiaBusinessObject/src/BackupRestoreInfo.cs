/*
 * Groups backup data with a title and the selected sub-items, each tagged with its backup type.
 */
using System.Collections.Generic;
using JalneTec.RalriTia.BusinessObject.Storage;

namespace JalneTec.RalriTia.BusinessObject
{
	public class BackupRestoreInfo
	{
		public BackupData BackupData { get; set; }
		public string Title { get; set; }

		public List<(BackupTypes, BackupData.SubItem)> Items { get; set; }
	}
}

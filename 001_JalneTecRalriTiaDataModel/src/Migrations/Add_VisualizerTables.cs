using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JalneTec.RalriTia.DataModel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(MainDbContext))]
    [Migration("20260831040411_Add_VisualizerTables")]
    public partial class Add_VisualizerTables : Migration
    {
    }
}

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace JalneTec.RalriTia.DataModel.Migrations
{
    public partial class Add_VisualizerTables : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "VisualizerObject");

            migrationBuilder.DropTable(
                name: "VisualizerPlacement");

            migrationBuilder.DropTable(
                name: "VisualizerView");
        }
    }
}

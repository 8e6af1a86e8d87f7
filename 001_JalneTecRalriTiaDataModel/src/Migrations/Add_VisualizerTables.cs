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
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "VisualizerView",
                columns: table => new
                {
                    VisualizerViewId = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    BackgroundColor = table.Column<string>(type: "TEXT", nullable: true),
                    BoardHeight = table.Column<double>(type: "REAL", nullable: true),
                    BoardWidth = table.Column<double>(type: "REAL", nullable: true),
                    BoardX = table.Column<double>(type: "REAL", nullable: true),
                    BoardY = table.Column<double>(type: "REAL", nullable: true),
                    CanvasAspect = table.Column<double>(type: "REAL", nullable: false),
                    Code = table.Column<string>(type: "TEXT", nullable: false),
                    Created = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Deleted = table.Column<DateTimeOffset>(type: "TEXT", nullable: true),
                    Name = table.Column<string>(type: "TEXT", nullable: false),
                    PhotoDarken = table.Column<double>(type: "REAL", nullable: false),
                    PhotoFileName = table.Column<string>(type: "TEXT", nullable: true),
                    SortOrder = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_VisualizerView", x => x.VisualizerViewId);
                });

            migrationBuilder.CreateTable(
                name: "VisualizerObject",
                columns: table => new
                {
                    VisualizerObjectId = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    VisualizerViewId = table.Column<int>(type: "INTEGER", nullable: false),
                    Color = table.Column<string>(type: "TEXT", nullable: true),
                    Created = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    Height = table.Column<double>(type: "REAL", nullable: true),
                    Label = table.Column<string>(type: "TEXT", nullable: true),
                    Length = table.Column<double>(type: "REAL", nullable: true),
                    Locked = table.Column<bool>(type: "INTEGER", nullable: false),
                    Radius = table.Column<double>(type: "REAL", nullable: true),
                    Rotation = table.Column<double>(type: "REAL", nullable: false),
                    Sweep = table.Column<double>(type: "REAL", nullable: true),
                    Type = table.Column<string>(type: "TEXT", nullable: false),
                    Width = table.Column<double>(type: "REAL", nullable: true),
                    X = table.Column<double>(type: "REAL", nullable: false),
                    Y = table.Column<double>(type: "REAL", nullable: false),
                    ZOrder = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_VisualizerObject", x => x.VisualizerObjectId);
                    table.ForeignKey(
                        name: "FK_VisualizerObject_VisualizerView_VisualizerViewId",
                        column: x => x.VisualizerViewId,
                        principalTable: "VisualizerView",
                        principalColumn: "VisualizerViewId",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateTable(
                name: "VisualizerPlacement",
                columns: table => new
                {
                    VisualizerPlacementId = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ConeLength = table.Column<double>(type: "REAL", nullable: true),
                    ConeSpread = table.Column<double>(type: "REAL", nullable: true),
                    CopyIndex = table.Column<int>(type: "INTEGER", nullable: true),
                    Created = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    FixtureCode = table.Column<string>(type: "TEXT", nullable: false),
                    IconScale = table.Column<double>(type: "REAL", nullable: false),
                    OverlayKind = table.Column<string>(type: "TEXT", nullable: false),
                    Rotation = table.Column<double>(type: "REAL", nullable: false),
                    VisualizerViewId = table.Column<int>(type: "INTEGER", nullable: false),
                    X = table.Column<double>(type: "REAL", nullable: false),
                    X2 = table.Column<double>(type: "REAL", nullable: true),
                    Y = table.Column<double>(type: "REAL", nullable: false),
                    Y2 = table.Column<double>(type: "REAL", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_VisualizerPlacement", x => x.VisualizerPlacementId);
                    table.ForeignKey(
                        name: "FK_VisualizerPlacement_VisualizerView_VisualizerViewId",
                        column: x => x.VisualizerViewId,
                        principalTable: "VisualizerView",
                        principalColumn: "VisualizerViewId",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateIndex(
                name: "IX_VisualizerObject_VisualizerViewId",
                table: "VisualizerObject",
                column: "VisualizerViewId");

            migrationBuilder.CreateIndex(
                name: "IX_VisualizerPlacement_VisualizerViewId_FixtureCode_CopyIndex",
                table: "VisualizerPlacement",
                columns: new[] { "VisualizerViewId", "FixtureCode", "CopyIndex" });
        }
    }
}

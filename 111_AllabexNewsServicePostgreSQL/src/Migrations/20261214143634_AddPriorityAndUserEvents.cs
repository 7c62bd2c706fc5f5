/*
 * Upgrades the news schema. Up adds the Priority flag to Events and creates UserEvents, the read
 * marks, which are tied to an event by a foreign key and kept to one per event and login by a
 * unique index. Down undoes this in reverse order, dropping UserEvents before the column.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace Allabex.NewsService.PostgreSQL.Migrations
{
    /// <inheritdoc />
    public partial class AddPriorityAndUserEvents : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is not null and defaults to false, so rows already in Events get false
            // when it is added.
            migrationBuilder.AddColumn<bool>(
                name: "Priority",
                table: "Events",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            migrationBuilder.CreateTable(
                name: "UserEvents",
                columns: table => new
                {
                    Id = table.Column<int>(type: "integer", nullable: false)
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn),
                    EventId = table.Column<int>(type: "integer", nullable: false),
                    Login = table.Column<string>(type: "text", nullable: false),
                    ReadDate = table.Column<DateTime>(type: "timestamp with time zone", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_UserEvents", x => x.Id);
                    // Deleting an event deletes its read marks with it, as the model's Cascade
                    // rule says.
                    table.ForeignKey(
                        name: "FK_UserEvents_Events_EventId",
                        column: x => x.EventId,
                        principalTable: "Events",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // A second mark by the same login for the same event fails as a unique violation.
            // Because EventId leads, the index also serves lookups by event.
            migrationBuilder.CreateIndex(
                name: "IX_UserEvents_EventId_Login",
                table: "UserEvents",
                columns: new[] { "EventId", "Login" },
                unique: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "UserEvents");

            migrationBuilder.DropColumn(
                name: "Priority",
                table: "Events");
        }
    }
}

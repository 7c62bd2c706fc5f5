using Allabex.NewsService.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace Allabex.NewsService.Data.Context;

/// <summary>
/// Database of the news service: the news events and the marks of who has read them.
/// </summary>
public class ServiceDbContext : DbContext
{
    public ServiceDbContext(DbContextOptions<ServiceDbContext> options) : base(options)
    {
    }

    public DbSet<Event> Events { get; set; }

    public DbSet<UserEvent> UserEvents { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<Event>(e =>
        {
            e.Property(x => x.Name).IsRequired();
            e.HasIndex(x => x.StartDate);
        });
        modelBuilder.Entity<UserEvent>(e =>
        {
            e.Property(x => x.Login).IsRequired();
            // A user marks an event once.
            e.HasIndex(x => new { x.EventId, x.Login }).IsUnique();
            e.HasOne(x => x.Event).WithMany().HasForeignKey(x => x.EventId).OnDelete(DeleteBehavior.Cascade);
        });
    }
}

/*
 * Seeds the Subjects table with five fixed subjects, adding each one only when a lookup by its
 * expected key finds no row. Each subject goes through the same steps in one fixed order: a Find,
 * an Add on a miss, then an immediate SaveChanges. On an empty table the store therefore hands out
 * keys one by one, in the same order they are looked up. A rerun against a seeded table finds
 * every row and writes nothing.
 */
using CalveFen.Core.Bus;
using CalveFen.Notifications.Data;
using CalveFen.Notifications.Domain.Models;
using Subject = CalveFen.Notifications.Domain.Models.Subject;

namespace CalveFen.Notifications.Data.DatabaseSeed
{
    public class SubjectsSeeder
    {
        /// <summary>
        /// Safe to call on every start, because each subject is checked on its own. A table that
        /// holds only keys 1 and 2 gets just the last three subjects added. A row already stored
        /// under a key is left as it is, even if its fields differ.
        /// </summary>
        public static void Seed(NotificationsContext context, IEventBus bus)
        {
            // These keys are what Find looks up: the keys the subjects get when they are inserted in
            // this order into an empty table, so a later run finds each existing row.
            int CommunityMgrID = 1;
            int RihanasStyleID = 2;
            int JohnCenasStyleID = 3;
            int AlexsStyleID = 4;
            int SamsShortsManagementID = 5;

            // Find looks among the context's tracked entities first and only then queries the
            // database, returning null when neither has the key.
            var entity = context.Subjects.Find(CommunityMgrID);
            if (entity == null)
            {
                entity = context.Subjects.Add(
                    new Subject
                    {
                        Name = "Community Manager",
                        Description = "Where to find the community manager",
                        SubscriptionType = NotificationTypes.Disabled
                    }
                ).Entity;
                // Saving here, before the next lookup, commits this row on its own so its
                // generated key is taken before the next subject is added. If a later insert
                // fails, the earlier subjects stay stored.
                context.SaveChanges();
            }
            //
            // Rihanas's style
            //
            entity = context.Subjects.Find(RihanasStyleID);
            if (entity == null)
            {
                entity = context.Subjects.Add(
                    new Subject
                    {
                        Name = "Rihana's style",
                        Description = "Her style is amazing xd",
                        SubscriptionType = NotificationTypes.Email
                    }
                ).Entity;
                context.SaveChanges();
            }
            entity = context.Subjects.Find(JohnCenasStyleID);
            if (entity == null)
            {
                entity = context.Subjects.Add(
                    new Subject
                    {
                        Name = "John Cena's style",
                        Description = "Watch John Cena blow up in epic battles xd",
                        SubscriptionType = NotificationTypes.InApp
                    }
                ).Entity;
                context.SaveChanges();
            }
            
            //
            // Alex's style
            //
            entity = context.Subjects.Find(AlexsStyleID);
            if (entity == null)
            {
                entity = context.Subjects.Add(
                    new Subject
                    {
                        Name = "Alex's style",
                        Description = "Watch Alex watch cantinflas walk xd",
                        SubscriptionType = NotificationTypes.InApp
                    }
                ).Entity;
                context.SaveChanges();
            }
            
            //
            // Sam's style
            //
            entity = context.Subjects.Find(SamsShortsManagementID);
            if (entity == null)
            {
                entity = context.Subjects.Add(
                    new Subject
                    {
                        Name = "Sam's shorts collection",
                        Description = "Watch Sam show his collection of shorts xd",
                        SubscriptionType = NotificationTypes.InApp
                    }
                ).Entity;
                context.SaveChanges();
            }
        }
    }
}

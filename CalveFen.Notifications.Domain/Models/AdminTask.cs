/*
 * Stores an administrative task: its title and body text, a permission string, a subject string, a
 * timestamp and whether it is done.
 */
using CalveFen.Core.Domain;
using System;

namespace CalveFen.Notifications.Domain.Models
{
    public class AdminTask : Model
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public string Permission { get; set; }
        public string Subject { get; set; }
        public DateTime Date { get; set; }
        public bool Done { get; set; }
    }
}

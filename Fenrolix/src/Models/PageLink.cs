/*
 * Plain title and link pair with no serialization or table attributes.
 */
namespace Fenrolix.Models
{
    public class PageLink
    {
        public string Title { get; set; }
        public string Link { get; set; }
    }
}

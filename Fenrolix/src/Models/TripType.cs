/*
 * Plain id and title pair with no JSON or table attributes.
 */
namespace Fenrolix.Models
{
    public class TripType
    {
        public int Id { get; set; }

        public string Title { get; set; }

    }
}

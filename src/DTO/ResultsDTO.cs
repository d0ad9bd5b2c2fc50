/*
 * One row of getResults; description is null when the column is NULL.
 */
namespace GiftList.DTO
{
    public class ResultsDTO
    {
        public string itemName { get; set; }
        public decimal ItemPrice { get; set; }
        public string description { get; set; }
    }
}

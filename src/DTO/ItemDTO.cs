/*
 * Describes an item that SearchService inserts or, by person and name, deletes.
 */
namespace GiftList.DTO
{
    public class ItemDTO
    {
        public int personID;
        public int categoryID;
        public string itemName;
        public decimal itemPrice;
        public string description;
    }
}

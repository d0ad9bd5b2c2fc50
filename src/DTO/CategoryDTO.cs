/*
 * Carries one category's name, as SearchService.categories lists them by ID.
 */
namespace GiftList.DTO
{
    public class CategoryDTO
    {
        public string categoryName;
    }
}

/*
 * Carries one person's name, as SearchService.persons lists them by ID.
 */
namespace GiftList.DTO
{
    public class PersonDTO
    {
        public string personName;
    }
}

/*
 * Filters and sort flags for getResults; categoryID 0 means every category, first true flag wins.
 */
namespace GiftList.DTO
{
    public class SearchCriteriaDTO
    {
        public int personID;
        public int categoryID;
        public double maxMoney;
        public bool? sortA;
        public bool? sortZ;
        public bool? sortHighValue;
        public bool? sortLowValue;
    }
}

/*
 * Runs SearchService against a live database under fixed logins. xUnit makes a new class instance
 * per test and disposes it afterwards, so each test is framed by cleanup and seeding. Each
 * constructor first calls Dispose to clear leftovers, and the search class then inserts its items.
 * Cleanup goes through TestItems.remove, which finds names with getResults before deleting.
 */
using System;
using System.Linq;
using GiftList.DTO;
using GiftList.Service;
using Xunit;

namespace GiftList.Tests
{
    // Searching as giftuser2 (person 2) over items that each test adds and removes again.
    public class SearchServiceTests : IDisposable
    {
        /// <summary>
        /// The login only opens the connection; personID 2 in the criteria picks whose items are
        /// searched.
        /// </summary>
        private readonly LoginDTO login = new LoginDTO() { username = "giftuser2", password = "giftpass2", userKey = 2 };
        private readonly SearchService searchService = new SearchService();
        /// <summary>
        /// Person 2 gets two category-1 items and one category-5 item; person 1's item must never
        /// appear in person 2's results.
        /// </summary>
        private readonly ItemDTO[] items =
        {
            new ItemDTO() { personID = 2, categoryID = 1, itemName = "Novel", itemPrice = 12.50m, description = "" },
            new ItemDTO() { personID = 2, categoryID = 1, itemName = "Atlas", itemPrice = 40m, description = "" },
            new ItemDTO() { personID = 2, categoryID = 5, itemName = "Kite", itemPrice = 5m, description = "" },
            new ItemDTO() { personID = 1, categoryID = 1, itemName = "Cookbook", itemPrice = 10m, description = "" },
        };

        public SearchServiceTests()
        {
            // Clearing first keeps names unique, so rows from an interrupted run can't add extra
            // entries to the expected arrays.
            Dispose();
            foreach (ItemDTO item in items)
                searchService.addItem(login, item);
        }

        public void Dispose()
        {
            // Person 1's item sits under another person ID, so it needs its own call.
            TestItems.remove(searchService, login, 2, "Novel", "Atlas", "Kite");
            TestItems.remove(searchService, login, 1, "Cookbook");
        }

        /// <summary>
        /// Returns only names so the assertions check order; sort flags left false count as unset
        /// in getResults.
        /// </summary>
        private string[] search(int categoryID, double maxMoney, bool a = false, bool z = false, bool high = false, bool low = false)
        {
            SearchCriteriaDTO criteria = new SearchCriteriaDTO()
            {
                personID = 2, categoryID = categoryID, maxMoney = maxMoney,
                sortA = a, sortZ = z, sortHighValue = high, sortLowValue = low
            };
            return searchService.getResults(login, criteria).Select(r => r.itemName).ToArray();
        }

        [Fact]
        public void personsAndCategories_comeInIdOrder()
        {
            Assert.Equal(new[] { "Alice", "Bob", "Carol", "Dave" },
                searchService.persons(login).Select(p => p.personName));
            string[] categories = searchService.categories(login).Select(c => c.categoryName).ToArray();
            // The first and last names confirm the list runs in categoryid order.
            Assert.Equal(17, categories.Length);
            Assert.Equal("Books", categories[0]);
            Assert.Equal("Gift Cards", categories[16]);
        }

        [Fact]
        public void getResults_keepsThePersonsItemsInTheCategoryUpToTheMaxPrice()
        {
            // The cap is inclusive: Novel at 12.50 meets itemprice <= 12.50, Atlas at 40 does not,
            // and Kite is in category 5.
            Assert.Equal(new[] { "Novel" }, search(1, 12.50));
        }

        [Fact]
        public void getResults_withCategoryZero_returnsEveryCategoryInTheOrderAdded()
        {
            // With no flag the order falls back to itemid, which here follows the constructor's
            // insert order.
            Assert.Equal(new[] { "Novel", "Atlas", "Kite" }, search(0, 99999));
        }

        [Fact]
        public void getResults_sortsByTheCheckedFlag()
        {
            Assert.Equal(new[] { "Atlas", "Kite", "Novel" }, search(0, 99999, a: true));
            Assert.Equal(new[] { "Novel", "Kite", "Atlas" }, search(0, 99999, z: true));
            // By price: Atlas 40, Novel 12.50, Kite 5; the low-value sort gives the reverse.
            Assert.Equal(new[] { "Atlas", "Novel", "Kite" }, search(0, 99999, high: true));
            Assert.Equal(new[] { "Kite", "Novel", "Atlas" }, search(0, 99999, low: true));
        }
    }

    // Adding and removing as giftuser3 (person 3), as the Add Item and Remove Item buttons do.
    public class AddRemoveItemTests : IDisposable
    {
        /// <summary>
        /// Person 3 is kept apart from person 2, so the two classes' cleanups never touch each
        /// other's items.
        /// </summary>
        private readonly LoginDTO login = new LoginDTO() { username = "giftuser3", password = "giftpass3", userKey = 3 };
        private readonly SearchService searchService = new SearchService();

        public AddRemoveItemTests()
        {
            Dispose();
        }

        public void Dispose()
        {
            TestItems.remove(searchService, login, 3, "Vinyl", "Drum");
        }

        private ResultsDTO[] results()
        {
            // Category 0 and a high cap return every item of person 3.
            return searchService.getResults(login, new SearchCriteriaDTO() { personID = 3, categoryID = 0, maxMoney = 99999 }).ToArray();
        }

        [Theory]
        [InlineData(6)]
        [InlineData(0)]
        public void addedItem_showsInResults_andIsRemovedByName(int removeCategoryID)
        {
            searchService.addItem(login, new ItemDTO() { personID = 3, categoryID = 6, itemName = "Vinyl", itemPrice = 19.99m, description = "Jazz LP" });
            ResultsDTO added = Assert.Single(results());
            // Comparing a tuple checks that all three fields come back as inserted.
            Assert.Equal(("Vinyl", 19.99m, "Jazz LP"), (added.itemName, added.ItemPrice, added.description));

            searchService.deleteItem(login, new ItemDTO() { personID = 3, categoryID = removeCategoryID, itemName = "Vinyl" });
            Assert.Empty(results());
        }

        [Fact]
        public void deleteItem_throwsWhenNoItemMatches()
        {
            ItemDTO item = new ItemDTO() { personID = 3, categoryID = 6, itemName = "Drum", itemPrice = 80m, description = "" };
            searchService.addItem(login, item);
            // The name must match exactly, so nothing is removed and deleteItem throws its
            // ArgumentException.
            Assert.ThrowsAny<Exception>(() => searchService.deleteItem(login, new ItemDTO() { personID = 3, categoryID = 6, itemName = "Drums" }));
            // The right name in the wrong category also removes nothing and throws.
            Assert.ThrowsAny<Exception>(() => searchService.deleteItem(login, new ItemDTO() { personID = 3, categoryID = 7, itemName = "Drum" }));
            // Drum survives both failed attempts; Dispose removes it afterwards.
            Assert.Single(results());
        }
    }

    internal static class TestItems
    {
        // Removes the person's items with these names, left by this test or by an interrupted run.
        internal static void remove(SearchService searchService, LoginDTO login, int personID, params string[] names)
        {
            SearchCriteriaDTO all = new SearchCriteriaDTO() { personID = personID, categoryID = 0, maxMoney = 99999 };
            // Intersect keeps only names present, since deleteItem throws on no match, and yields
            // each once; one delete with category 0 removes every row with that name.
            foreach (string name in searchService.getResults(login, all).Select(r => r.itemName).Intersect(names))
                searchService.deleteItem(login, new ItemDTO() { personID = personID, categoryID = 0, itemName = name });
        }
    }
}

using System;
using System.Collections.Generic;
using GiftList.DTO;
using Npgsql;

namespace GiftList.Service
{
    public class SearchService
    {
        /// <summary>
        /// Every person, ordered by ID, so that list index + 1 is the person ID.
        /// </summary>
        public List<PersonDTO> persons(LoginDTO login)
        {
            return query(login, "SELECT personname FROM person ORDER BY personid",
                reader => new PersonDTO() { personName = reader.GetString(0) });
        }

        /// <summary>
        /// Every category, ordered by ID, so that list index + 1 is the category ID.
        /// </summary>
        public List<CategoryDTO> categories(LoginDTO login)
        {
            return query(login, "SELECT categoryname FROM category ORDER BY categoryid",
                reader => new CategoryDTO() { categoryName = reader.GetString(0) });
        }

        /// <summary>
        /// The person's items priced at most maxMoney, in one category or in all when categoryID
        /// is 0, sorted as the first set sort flag asks, else in the order they were added.
        /// </summary>
        public List<ResultsDTO> getResults(LoginDTO login, SearchCriteriaDTO criteria)
        {
            string order = "";
            if (criteria.sortA == true)
                order = "itemname ASC, ";
            else if (criteria.sortZ == true)
                order = "itemname DESC, ";
            else if (criteria.sortHighValue == true)
                order = "itemprice DESC, ";
            else if (criteria.sortLowValue == true)
                order = "itemprice ASC, ";

            return query(login,
                "SELECT itemname, itemprice, description FROM item " +
                "WHERE personid = @personID AND (@categoryID = 0 OR categoryid = @categoryID) AND itemprice <= @maxMoney " +
                "ORDER BY " + order + "itemid",
                reader => new ResultsDTO()
                {
                    itemName = reader.GetString(0),
                    ItemPrice = reader.GetDecimal(1),
                    description = reader["description"] as string
                },
                new NpgsqlParameter("personID", criteria.personID),
                new NpgsqlParameter("categoryID", criteria.categoryID),
                new NpgsqlParameter("maxMoney", criteria.maxMoney));
        }

        /// <summary>
        /// Adds the item to its person's list in its category.
        /// </summary>
        public void addItem(LoginDTO login, ItemDTO item)
        {
            execute(login,
                "INSERT INTO item (personid, categoryid, itemname, itemprice, description) " +
                "VALUES (@personID, @categoryID, @itemName, @itemPrice, @description)",
                new NpgsqlParameter("personID", item.personID),
                new NpgsqlParameter("categoryID", item.categoryID),
                new NpgsqlParameter("itemName", item.itemName),
                new NpgsqlParameter("itemPrice", item.itemPrice),
                new NpgsqlParameter("description", item.description));
        }

        /// <summary>
        /// Removes the person's items named itemName, in that category or in any when categoryID
        /// is 0; throws when no item matched.
        /// </summary>
        public void deleteItem(LoginDTO login, ItemDTO item)
        {
            int removed = execute(login,
                "DELETE FROM item WHERE personid = @personID AND itemname = @itemName " +
                "AND (@categoryID = 0 OR categoryid = @categoryID)",
                new NpgsqlParameter("personID", item.personID),
                new NpgsqlParameter("categoryID", item.categoryID),
                new NpgsqlParameter("itemName", item.itemName));
            if (removed == 0)
                throw new ArgumentException("No item named '" + item.itemName + "' was found to remove.");
        }

        private static List<T> query<T>(LoginDTO login, string sql, Func<NpgsqlDataReader, T> read, params NpgsqlParameter[] parameters)
        {
            List<T> rows = new List<T>();
            using (NpgsqlConnection connection = LoginService.openConnection(login))
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        rows.Add(read(reader));
                }
            }
            return rows;
        }

        private static int execute(LoginDTO login, string sql, params NpgsqlParameter[] parameters)
        {
            using (NpgsqlConnection connection = LoginService.openConnection(login))
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                return command.ExecuteNonQuery();
            }
        }
    }
}

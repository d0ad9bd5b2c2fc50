/*
 * Drives a login-then-search flow for gift lists. MainWindow's login handler builds a LoginDTO
 * from the typed credentials and a username-to-key mapping, checks it with LoginService, and on
 * success hands the same object to a modal SearchWindow. SearchWindow keeps that LoginDTO in
 * credential and passes it to every SearchService call. It fills the person and category combo
 * boxes, and turns their positions into IDs by adding one. It also builds search criteria, and
 * only lets the logged-in user add or remove items under their own person entry.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using GiftList.DTO;
using GiftList.Service;




namespace GiftList
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // Blanks the error label so no message shows until a login attempt fails.
            loginError.Content = "";
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            LoginService loginService = new LoginService();
            LoginDTO loginDTO = new LoginDTO();

            loginDTO.username = usernameTextBox.Text;
            loginDTO.password = passwordTextBox.Password;

            //Give user a userKey so we know who is who
            if (loginDTO.username.Equals("sa"))
                loginDTO.userKey = 1;
            else if (loginDTO.username.Equals("giftuser2"))
                loginDTO.userKey = 2;
            else if (loginDTO.username.Equals("giftuser3"))
                loginDTO.userKey = 3;
            else if (loginDTO.username.Equals("giftuser4"))
                loginDTO.userKey = 4;

            // The userKey set above travels with the DTO into SearchWindow, where it picks the
            // preselected person and gates add and remove. A username outside the four listed gets
            // no key assigned here.
            if (loginService.testCredentials(loginDTO))
            {
                SearchWindow searchwindow = new SearchWindow(loginDTO);
                searchwindow.Owner = this;
                // ShowDialog blocks until the search window closes, so the login window stays
                // hidden for the whole session and reappears afterwards for another login.
                this.Hide();
                searchwindow.ShowDialog();
                this.Show();
            }
            else
            {
                loginError.Content = "ERROR: password or username is incorrect!";
            }
        }   
    }

    public partial class SearchWindow : Window
    {
        public LoginDTO credential = new LoginDTO();

        public SearchWindow(LoginDTO credentials)
        {
            SearchService searchService = new SearchService();
            // Both lists are fetched before InitializeComponent, and the combo boxes are only
            // filled after it has created them.
            List<PersonDTO> personList = searchService.persons(credentials);
            List<CategoryDTO> categoryList = searchService.categories(credentials);

            InitializeComponent();
            MessageLabel.Content = "";         
            credential = credentials;
            
            foreach (PersonDTO person in personList) {
                PersonComboBox.Items.Add(person.personName);
            }
            foreach (CategoryDTO category in categoryList)
            {
                CategoryComboBox.Items.Add(category.categoryName);
            }

            // "ALL" is appended after every category, so its index equals the number of
            // categories; the code elsewhere treats index 17 as this entry.
            CategoryComboBox.Items.Add("ALL");
            
            // Person position is the user key minus one, so key 1 selects the first person and key
            // 3 selects the third (index 2).
            PersonComboBox.SelectedIndex = credential.userKey - 1;
            // Index 17 starts the category box on the entry the handlers treat as "ALL", which
            // makes the first search unfiltered by category.
            CategoryComboBox.SelectedIndex = 17;

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SearchService searchService = new SearchService();
            SearchCriteriaDTO criteria = new SearchCriteriaDTO();

            if (PersonComboBox.SelectedItem != null)
            {
                // Person and category IDs are position plus one, so the third entry (index 2)
                // gives ID 3; this depends on the service returning lists in ID order.
                criteria.personID = PersonComboBox.SelectedIndex + 1;
                if (CategoryComboBox.SelectedIndex != 17)//17 is index value of all
                {
                    criteria.categoryID = CategoryComboBox.SelectedIndex + 1;
                }
                else
                {
                    // A categoryID of 0 is what the criteria carry to mean no category filter.
                    criteria.categoryID = 0;
                }
                double maxMoney;
                // An empty or non-numeric box falls back to 99999, so typing "abc" searches as
                // though no price limit were set.
                if (MaxPriceTextBox.Text == "" || !Double.TryParse(MaxPriceTextBox.Text, out maxMoney))
                    criteria.maxMoney = 99999;
                else
                    criteria.maxMoney = maxMoney;
                criteria.sortA = AZRadio.IsChecked;
                criteria.sortZ = ZARadio.IsChecked;
                criteria.sortHighValue = highRadio.IsChecked;
                criteria.sortLowValue = lowRadio.IsChecked;

                // The same credential object from login is passed on every service call, including
                // add and delete.
                ResultsTable.ItemsSource = searchService.getResults(credential, criteria);
            }
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            SearchService searchService = new SearchService();
            ItemDTO newItem = new ItemDTO();
            decimal itemPrice = 0;

            // Adding requires that the selected person is the logged-in user, that a concrete
            // category (not "ALL") is chosen, that a name is given, and that the price parses as a
            // decimal. Otherwise nothing is sent and a red message is shown.
            MessageLabel.Content = "";

            //Test conditions
            if (PersonComboBox.SelectedIndex + 1 == credential.userKey && CategoryComboBox.SelectedIndex != 17 && ItemNameTextBox.Text != ""
                && decimal.TryParse(ItemPriceTextBox.Text, out itemPrice))
            {
                //Setting up item
                newItem.personID = PersonComboBox.SelectedIndex + 1;
                newItem.categoryID = CategoryComboBox.SelectedIndex + 1;
                newItem.itemName = ItemNameTextBox.Text;
                newItem.itemPrice = itemPrice;
                newItem.description = ItemDescriptionTextBox.Text;

                searchService.addItem(credential, newItem);
                MessageLabel.Foreground = Brushes.Green;
                MessageLabel.Content = "Item successfully added!";

                // Refreshes the grid with the new item's person and category, using the 99999
                // price cap. Sort flags are left at their defaults, so no sort option is set.
                ResultsTable.ItemsSource = searchService.getResults(credential, 
                    new SearchCriteriaDTO()
                    {
                        categoryID = newItem.categoryID,
                        personID = newItem.personID,
                        maxMoney = 99999 //Just to be safe as an exclusion parameter
                    }
                );
            }
            else
            {
                MessageLabel.Foreground = Brushes.Red;
                MessageLabel.Content = "Failed to add item, please check person, category, item name, and price fields.";
            }
        }

        
        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            SearchService searchService = new SearchService();
            ItemDTO removedItem = new ItemDTO();
            MessageLabel.Content = "";

            //Test conditions
            if (PersonComboBox.SelectedIndex + 1 == credential.userKey && ItemNameTextBox.Text != "")
            {
                //Setting up item
                removedItem.personID = PersonComboBox.SelectedIndex + 1;
                // Unlike adding, removal accepts "ALL", and the item then goes out with categoryID
                // 0.
                if (CategoryComboBox.SelectedIndex != 17)//17 is index value of all
                {
                    removedItem.categoryID = CategoryComboBox.SelectedIndex + 1;
                }
                else
                {
                    removedItem.categoryID = 0;
                }
                removedItem.itemName = ItemNameTextBox.Text;

                try
                {
                    // Any exception from the delete or the refresh lands in the catch below, and
                    // the green success text is then replaced by the red failure message.
                    searchService.deleteItem(credential, removedItem);
                    MessageLabel.Foreground = Brushes.Green;
                    MessageLabel.Content = "Item successfully removed!";

                    ResultsTable.ItemsSource = searchService.getResults(credential,
                        new SearchCriteriaDTO()
                        {
                            categoryID = removedItem.categoryID,
                            personID = removedItem.personID,
                            maxMoney = 99999 //Just to be safe as an exclusion parameter
                        }
                    );
                }
                catch {
                    MessageLabel.Foreground = Brushes.Red;
                    MessageLabel.Content = "Failed to remove item, please check item name.";
                }
            }
            else
            {
                MessageLabel.Foreground = Brushes.Red;
                MessageLabel.Content = "Failed to remove item, please check person, category, and item name.";
            }
        }

        private void ResultsTable_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataGrid dataGrid = (DataGrid)sender;
            // SelectedItem is null when the selection clears, for example after ItemsSource is
            // replaced. The check skips that case and leaves the text boxes as they are.
            ResultsDTO itemSelected = (ResultsDTO)dataGrid.SelectedItem;
            if (itemSelected != null)
            {
                // Copying the row into the edit boxes lets a click on a result feed straight into
                // the remove button, which matches items by name.
                ItemNameTextBox.Text = itemSelected.itemName;
                ItemPriceTextBox.Text = itemSelected.ItemPrice.ToString();
                ItemDescriptionTextBox.Text = itemSelected.description;
            }
        }
    }
}

using System.Windows;
using GiftList.DTO;
using GiftList.Service;

namespace GiftList
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}

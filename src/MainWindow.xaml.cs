/*
 * Shows a registry tree in which each node has a tooltip table holding descriptions and, where a
 * path is set, a live registry value. It also lays out the window's own buttons, tabs and panels
 * by hand whenever the window resizes or the zoom slider moves. The constructor builds a hierarchy
 * of TreeViewLocation nodes in RegistryLocations, and RegGenItem then walks it recursively to make
 * the TreeViewItem controls for TV_Registry. getRegItem turns a path string into a
 * Registry.GetValue call and falls back to the path text if that fails. AdjustStuff recomputes
 * sizes and margins from the window size and ZoomSlider.Value, and the tab handler shows Guide1 to
 * Guide8 only on the second and third tabs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Reflection;
using System.Resources;

namespace AppV_Client_Interaction
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        public List<TreeViewLocation> FileLocations = new List<TreeViewLocation>();
        /// <summary>
        /// Root nodes of the registry hierarchy, each holding its subkeys in ChildLocations.
        /// RegistrySystemDataTVFill turns each root into one top-level tree item.
        /// </summary>
        public List<TreeViewLocation> RegistryLocations = new List<TreeViewLocation>();

        public MainWindow()
        {
            // InitializeComponent must run first, because the fill step adds items to TV_Registry
            // and the version line writes to AboutVersion, and both come from the XAML. The data
            // must also be built before the fill, which only reads RegistryLocations.
            InitializeComponent();

            RegistrySystemDataInitialize();
            RegistrySystemDataTVFill();

            // Shows the assembly version in its four-part major.minor.build.revision form.
            AboutVersion.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private void RegistrySystemDataInitialize()
        {
            // HKLM is added before HKCU, so it appears first in the tree.
            RegistrySystemDataInit_HKLM();
            RegistrySystemDataInit_HKCU();
        }
        private void RegistrySystemDataInit_HKLM()
        {
            // These calls use the five-argument constructor, whose arguments are name, registry
            // path, registry default, short description and long description. An empty registry
            // path means no lookup happens and the tooltip shows the empty default. The
            // indentation below mirrors the nesting made by the ChildLocations.Add calls, not C#
            // scope.
            TreeViewLocation HKLM = new TreeViewLocation("HKLM\\", "", "", "", "Hive containing machine specific registry data. Created as part of the OS.");
            RegistryLocations.Add(HKLM);

                TreeViewLocation SOFTWAREm = new TreeViewLocation("SOFTWARE\\", "", "", "", "Key for containing machine level Software data and settings.  Created as part of the OS.");
                HKLM.ChildLocations.Add(SOFTWAREm);

                    TreeViewLocation Microsoftm = new TreeViewLocation("Microsoft\\", "", "", "", "Key for containing machine level Software data and settings for Microsoft products.  Created as part of the OS.");
                    SOFTWAREm.ChildLocations.Add(Microsoftm);

                        TreeViewLocation AppVm = new TreeViewLocation("AppV\\", "", "", "", "Key for containing machine level App-V package State information, including an unpacked version of the VReg for globally published packages. Created ???");
                        Microsoftm.ChildLocations.Add(AppVm);

                // Added to HKLM, not to SOFTWAREm, so System sits beside SOFTWARE rather than
                // under it.
                TreeViewLocation SYSTEMm = new TreeViewLocation("System\\", "", "", "", "Key for containing machine level (mostly) kernal software data and settings.  Created as part of the OS.");
                HKLM.ChildLocations.Add(SYSTEMm);
        }

        private void RegistrySystemDataInit_HKCU()
        {
            TreeViewLocation HKCU = new TreeViewLocation("HKCU\\", "", "", "", "Hive containing user specific registry data.  Created when the user first logs onto the OS.");
            RegistryLocations.Add(HKCU);

                TreeViewLocation SOFTWAREu = new TreeViewLocation("Software\\", "", "", "", "Key for containing user specific Software data and settings.  Created as part of the OS.");
                HKCU.ChildLocations.Add(SOFTWAREu);

                    TreeViewLocation Microsoftu = new TreeViewLocation("Microsoft\\", "", "", "", "Key for containing user specific Software data and settings for Microsoft products.  Created as part of the OS.");
                    SOFTWAREu.ChildLocations.Add(Microsoftu);

                        TreeViewLocation AppVu = new TreeViewLocation("AppV\\", "", "", "", "Key for containing user specific App-V package State information, including an unpacked version of the VReg for user published packages. Created ???");
                        Microsoftu.ChildLocations.Add(AppVu);

                    // Attached to SOFTWAREu, so Classes is a sibling of Microsoft under Software.
                    // Its AppV child is a separate node from the AppV under Microsoft.
                    TreeViewLocation Classesu = new TreeViewLocation("Classes\\", "", "", "", "Key for containing user specific 'extension' settings (like COM and FTA).  Created as part of the OS.");
                    SOFTWAREu.ChildLocations.Add(Classesu);

                        TreeViewLocation AppVClassesu = new TreeViewLocation("AppV\\", "", "", "", "Key for containing user specific Software data and settings for the Microsoft App-V product.  Created as part of the App-V Client Istallation.");
                        Classesu.ChildLocations.Add(AppVClassesu);

        }



        private void RegistrySystemDataTVFill()
        {
            TreeViewItem item;

            // Each root is passed a null parent, so RegGenItem returns it unattached and adding it
            // here is what puts it in the tree. Descendants are attached inside the recursion.
            foreach (TreeViewLocation loc in RegistryLocations)
            {
                item = RegGenItem(null, loc);

                // Add the item to the treeview!
                TV_Registry.Items.Add(item);
            }

        }


        /// <summary>
        /// Builds the item for loc, then recurses into each child with this item as the parent, so
        /// each child attaches itself and the whole subtree is complete before the item is
        /// returned. Items start expanded. loc.ClientRegistry_Loc must not be null, because its
        /// Length is read.
        /// </summary>
        private TreeViewItem RegGenItem(TreeViewItem pItem, TreeViewLocation loc)
        {
            TreeViewItem item = new TreeViewItem();
            item.Header = loc.Name;
            item.IsExpanded = true;

            // Create Tooltip
            // Create Grid
            Grid tipGrid = new Grid();
            tipGrid.ShowGridLines = false;
            // Three rows by two columns: a header row, then the registry path beside the short
            // description, then the resolved value beside the long description.
            tipGrid.RowDefinitions.Add(new RowDefinition());
            tipGrid.RowDefinitions.Add(new RowDefinition());
            tipGrid.RowDefinitions.Add(new RowDefinition());
            tipGrid.ColumnDefinitions.Add(new ColumnDefinition());
            tipGrid.ColumnDefinitions.Add(new ColumnDefinition());

            // The default is shown only when there is no registry path. Once a path is set, the
            // lookup result, or the path itself on failure, replaces it.
            string tmp = loc.ClientRegistry_Default;

            if (loc.ClientRegistry_Loc.Length > 0)
            {
                tmp = getRegItem(loc.ClientRegistry_Loc);

            }

            // Title Row
            TextBox tipTextbox11 = new TextBox();
            tipTextbox11.IsReadOnly = true;
            tipTextbox11.Background = new SolidColorBrush(Colors.LightBlue);
            tipTextbox11.Text = "App-V Config";
            Grid.SetRow(tipTextbox11, 0);
            Grid.SetColumn(tipTextbox11, 0);
            tipGrid.Children.Add(tipTextbox11);

            TextBox tipTextbox12 = new TextBox();
            tipTextbox12.IsReadOnly = true;
            tipTextbox12.Background = new SolidColorBrush(Colors.LightBlue);
            tipTextbox12.Text = "Descriptions";
            Grid.SetRow(tipTextbox12, 0);
            Grid.SetColumn(tipTextbox12, 1);
            tipGrid.Children.Add(tipTextbox12);

            // OS First Line
            TextBox tipTextbox21 = new TextBox();
            tipTextbox21.IsReadOnly = true;
            tipTextbox21.Background = new SolidColorBrush(Colors.White);
            tipTextbox21.Text = loc.ClientRegistry_Loc;
            Grid.SetRow(tipTextbox21, 1);
            Grid.SetColumn(tipTextbox21, 0);
            tipGrid.Children.Add(tipTextbox21);

            TextBox tipTextbox22 = new TextBox();
            tipTextbox22.IsReadOnly = true;
            tipTextbox22.Background = new SolidColorBrush(Colors.White);
            tipTextbox22.Text = loc.ShortDesc;
            Grid.SetRow(tipTextbox22, 1);
            Grid.SetColumn(tipTextbox22, 1);
            tipGrid.Children.Add(tipTextbox22);

            // OS Second Line
            TextBox tipTextbox31 = new TextBox();
            tipTextbox31.IsReadOnly = true;
            tipTextbox31.Background = new SolidColorBrush(Colors.White);
            tipTextbox31.Text = tmp;
            Grid.SetRow(tipTextbox31, 2);
            Grid.SetColumn(tipTextbox31, 0);
            tipGrid.Children.Add(tipTextbox31);

            TextBox tipTextbox32 = new TextBox();
            tipTextbox32.IsReadOnly = true;
            tipTextbox32.Background = new SolidColorBrush(Colors.White);
            tipTextbox32.Text = loc.LongDesc; 
            Grid.SetRow(tipTextbox32, 2);
            Grid.SetColumn(tipTextbox32, 1);
            tipGrid.Children.Add(tipTextbox32);

            // The grid becomes the tooltip content, and a fresh grid is built per item because a
            // WPF visual can have only one parent.
            item.ToolTip = tipGrid;


            foreach (TreeViewLocation d in loc.ChildLocations)
            {
                RegGenItem(item, d);
            }

            // Only the recursive calls pass a parent; top-level callers add the returned item
            // themselves.
            if (pItem != null)
            {
                pItem.Items.Add(item);
            }

            return item;       
        }

        /// <summary>
        /// Treats the last backslash-separated segment as the value name and the rest as the key,
        /// expanding a leading HKLM or HKCU in any case to the full hive name. Example:
        /// "HKLM\SOFTWARE\Microsoft\AppV\Client\X" reads value "X" from key
        /// "HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\AppV\Client". Any other first segment passes
        /// through unchanged, so full hive names also work.
        /// </summary>
        private string getRegItem(string item)
        {
            string ret_val = item;

            string[] str = item.Split(new Char [] {'\\'});
            string regSubKey = "";

            // Stops before the last segment, which is the value name. With no backslash the loop
            // never runs and the key stays empty.
            for (int i = 0; i < str.Count() - 1; i++)
            {
                if (i == 0)
                {
                    if (str[i].ToUpper().Equals("HKLM"))
                    {
                        regSubKey = "HKEY_LOCAL_MACHINE";
                    }
                    else if (str[i].ToUpper().Equals("HKCU"))
                    {
                        regSubKey = "HKEY_CURRENT_USER";
                    }
                    else
                    {
                        regSubKey = str[i];
                    }
                }
                else
                {
                    regSubKey = regSubKey + "\\" + str[i];
                }
            }

            try
            {
                // A missing key makes GetValue return null, so ToString throws and the catch
                // returns the path. An existing key without the value yields the "" default,
                // giving an empty result. An empty or unknown root also makes GetValue throw and
                // ends in the catch.
                ret_val = Microsoft.Win32.Registry.GetValue(regSubKey, str[str.Count() - 1], "").ToString();
            }
            catch
            {
                ret_val = item;
            }
            return ret_val;
        }


        /// <summary>
        /// Layout is redone on every resize, using the new size the event reports.
        /// </summary>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustStuff(e.NewSize.Height, e.NewSize.Width);
        }

        /// <summary>
        /// Elements are placed by left and top margins, so right-aligned items use the width minus
        /// an offset. For a width of 1000 the slider sits at 680 and the four buttons at 885, 910,
        /// 935 and 960, 25 apart. Each margin is clamped at 0 for narrow windows.
        /// </summary>
        private void AdjustStuff(double winHeight, double winWidth)
        {
            // Any exception stops the remaining assignments and is swallowed, leaving the rest of
            // the layout as it was; one example is a negative width when the window is narrower
            // than 50.
            try
            {
                // Set Background and Window size!
                MainCanvas.Height = winHeight;
                MainCanvas.Width = winWidth;

                double zoomMargin = winWidth - 200 - 120;
                if (zoomMargin < 0) { zoomMargin = 0; }
                ZoomSlider.Margin = new Thickness(zoomMargin, 5, 0, 0);

                double MinButtonMargin = winWidth - 20 - 95;
                if (MinButtonMargin < 0) { MinButtonMargin = 0; }
                MinButton.Margin = new Thickness(MinButtonMargin, 5, 0, 0);

                double MultButtonMargin = winWidth - 20 - 70;
                if (MultButtonMargin < 0) { MultButtonMargin = 0; }
                MultButton.Margin = new Thickness(MultButtonMargin, 5, 0, 0);

                double FullButtonMargin = winWidth - 20 - 45;
                if (FullButtonMargin < 0) { FullButtonMargin = 0; }
                FullButton.Margin = new Thickness(FullButtonMargin, 5, 0, 0);

                double CloseButtonMargin = winWidth - 20 - 20;
                if (CloseButtonMargin < 0) { CloseButtonMargin = 0; }
                CloseButton.Margin = new Thickness(CloseButtonMargin, 5, 0, 0);

                // Service Line ~~ Label; Needs margin; Width and Top
                double ServiceLineTop = winHeight - 35;
                ServiceLine.Margin = new Thickness(20, ServiceLineTop, 0, 0);
                ServiceLine.Width = winWidth - 50;

                // Tab Control
                double TabCntrlWidth = winWidth - 15;
                // At a window width of 1000 the tab control gets 985, and its height is the window
                // height minus 35.
                Tabctl.Width = TabCntrlWidth;
                Tabctl.Height = winHeight - 35;
                Tabctl.Margin = new Thickness(0, 5, 0, 0);

                // First Tab
                Welcome_L3.Width = TabCntrlWidth / ZoomSlider.Value;
                TV_Files.Width = TabCntrlWidth / ZoomSlider.Value;
                TV_Registry.Width = TabCntrlWidth / ZoomSlider.Value;

                // Second Tab
                FlowCnv.Width = TabCntrlWidth;
                FlowCnv.Height = winHeight - 35;

                // Third Tab
                AboutGrid.Width = TabCntrlWidth / ZoomSlider.Value;
                // 164 + 35 is subtracted before dividing, so at width 1000 and zoom 1 these fields
                // get 786.
                AboutVersion.Width = (TabCntrlWidth - 164 - 35) / ZoomSlider.Value;
                AboutTT.Width = (TabCntrlWidth - 164 - 35) / ZoomSlider.Value;
                AboutDesc.Width = (TabCntrlWidth - 164 - 35) / ZoomSlider.Value;
            }
            catch { }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void MinButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = System.Windows.WindowState.Minimized;
        }

        private void MultButton_Click(object sender, RoutedEventArgs e)
        {
            // Restores the window from minimized or maximized to its normal size.
            WindowState = System.Windows.WindowState.Normal;
        }

        private void ZoomSlider_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Setting the value raises ValueChanged when it differs from 1, which reruns
            // AdjustStuff.
            ZoomSlider.Value = 1;

        }

        private void FullButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = System.Windows.WindowState.Maximized;
        }

        private void ZoomSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Uses the window's current actual size, since this event carries only the new slider
            // value.
            AdjustStuff(ActualHeight, ActualWidth);
        }

        private void Tabctl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex counts from 0, so the guides show on the second and third tabs. A
            // value of -1, when nothing is selected, falls to the default case and hides them.
            switch (Tabctl.SelectedIndex)
            {
                case 0:
                    Guide1.Visibility = Visibility.Hidden;
                    Guide2.Visibility = Visibility.Hidden;
                    Guide3.Visibility = Visibility.Hidden;
                    Guide4.Visibility = Visibility.Hidden;
                    Guide5.Visibility = Visibility.Hidden;
                    Guide6.Visibility = Visibility.Hidden;
                    Guide7.Visibility = Visibility.Hidden;
                    Guide8.Visibility = Visibility.Hidden;
                    break;
                case 1:
                case 2:
                    Guide1.Visibility = Visibility.Visible;
                    Guide2.Visibility = Visibility.Visible;
                    Guide3.Visibility = Visibility.Visible;
                    Guide4.Visibility = Visibility.Visible;
                    Guide5.Visibility = Visibility.Visible;
                    Guide6.Visibility = Visibility.Visible;
                    Guide7.Visibility = Visibility.Visible;
                    Guide8.Visibility = Visibility.Visible;
                    break;
                default:
                    Guide1.Visibility = Visibility.Hidden;
                    Guide2.Visibility = Visibility.Hidden;
                    Guide3.Visibility = Visibility.Hidden;
                    Guide4.Visibility = Visibility.Hidden;
                    Guide5.Visibility = Visibility.Hidden;
                    Guide6.Visibility = Visibility.Hidden;
                    Guide7.Visibility = Visibility.Hidden;
                    Guide8.Visibility = Visibility.Hidden;
                    break;
            }
        }

    }


    /// <summary>
    /// Class TreeViewLocation
    /// </summary>
    public class TreeViewLocation
    {
        /// <summary>
        /// Leaves every string property null, which RegGenItem does not accept for
        /// ClientRegistry_Loc.
        /// </summary>
        public TreeViewLocation()
        {
            this.ChildLocations = new HashSet<TreeViewLocation>();
        }

        /// <summary>
        /// This seven-argument form also sets the OSVariable fields, while the five-argument form
        /// below sets them to "".
        /// </summary>
        public TreeViewLocation(string name, string osvariable_name, string osvariable_default, string clientregistry_loc, string clientregistry_default, string shortdesc, string longdesc)
        {
            this.ChildLocations = new HashSet<TreeViewLocation>();
            this.Name = name;
            this.OSVariable_Name = osvariable_name;
            this.OSVariable_Default = osvariable_default;
            this.ClientRegistry_Loc = clientregistry_loc;
            this.ClientRegistry_Default = clientregistry_default;
            this.ShortDesc = shortdesc;
            this.LongDesc = longdesc;

        }

        public TreeViewLocation(string name, string clientregistry_loc, string clientregistry_default, string shortdesc, string longdesc)
        {
            this.ChildLocations = new HashSet<TreeViewLocation>();
            this.Name = name;
            this.OSVariable_Name = "";
            this.OSVariable_Default = "";
            this.ClientRegistry_Loc = clientregistry_loc;
            this.ClientRegistry_Default = clientregistry_default;
            this.ShortDesc = shortdesc;
            this.LongDesc = longdesc;

        }


        public int Id { get; set; }
        public string Name { get; set; }
        public string OSVariable_Name { get; set; }
        public string OSVariable_Default { get; set; }
        public string ClientRegistry_Loc { get; set; }
        public string ClientRegistry_Default { get; set; }
        public string ShortDesc { get; set; }
        public string LongDesc { get; set; }
        /// <summary>
        /// A HashSet using reference equality, since TreeViewLocation does not override Equals, so
        /// adding the same instance twice keeps one copy. HashSet promises no order, so the child
        /// order in the tree follows its enumeration.
        /// </summary>
        public ICollection<TreeViewLocation> ChildLocations { get; set; }
    }
}

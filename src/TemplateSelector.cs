/*
 * Picks a WPF DataTemplate from an item that holds an integer. Values 1 through 5 return the First
 * through Fifth templates, which the owner assigns through the properties. Any other value goes to
 * the base DataTemplateSelector.
 */
using System.Windows.Controls;
using System.Windows;

namespace MyShipPlugin
{
    public class TemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// The five template properties are plain fields with no change notification, so they must
        /// be set before the selector is used.
        /// </summary>
        private DataTemplate first;
        public DataTemplate First
        {
            get
            {
                return this.first;
            }
            set
            {
                first = value;
            }
        }
        private DataTemplate second;
        public DataTemplate Second
        {
            get
            {
                return this.second;
            }
            set
            {
                second = value;
            }
        }
        private DataTemplate third;
        public DataTemplate Third
        {
            get
            {
                return this.third;
            }
            set
            {
                third = value;
            }
        }
        private DataTemplate fourth;
        public DataTemplate Fourth
        {
            get
            {
                return this.fourth;
            }
            set
            {
                fourth = value;
            }
        }
        private DataTemplate fifth;
        public DataTemplate Fifth
        {
            get
            {
                return this.fifth;
            }
            set
            {
                fifth = value;
            }
        }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The item is cast straight to int, so it must be a boxed int; an enum value or any
            // other type makes the cast throw InvalidCastException.
            int switchValue = (int)item;
            switch (switchValue)
            {
                // Example: item 3 returns Third; if Third was never set, the result is null.
                case 1:
                    return First;
                case 2:
                    return Second;
                case 3:
                    return Third;
                case 4:
                    return Fourth;
                case 5:
                    return Fifth;
            }

            // Any value outside 1 to 5, such as 0 or 6, falls through to here.
            return base.SelectTemplate(item, container);
        }
    }
}

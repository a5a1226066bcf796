/*
 * Builds a fixed collection of six employees with ids 1 to 6 and distinct names and colors, each
 * Employee constructor adding its own seeded sessions. Since the collection is observable, an add
 * or remove made through it shows in every control bound to it.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace TreeView_1_worker
{
    public class ListEmployee : ObservableCollection<Employee>
    {
        public ListEmployee() : base()
        {
            Add(new Employee() { Id = 1,
                                 Name = "John",
                                 Color = Colors.Red });
            Add(new Employee() { Id = 2,
                                 Name = "Ron",
                                 Color = Colors.Purple });
            Add(new Employee() { Id = 3,
                                 Name = "Caroline",
                                 Color = Colors.Blue });
            Add(new Employee() { Id = 4,
                                 Name = "Andrew",
                                 Color = Colors.Yellow });
            Add(new Employee() { Id = 5,
                                 Name = "Don",
                                 Color = Colors.Gray });
            Add(new Employee() { Id = 6,
                                 Name = "Rene",
                                 Color = Colors.Green });
        }
    }
}

/*
 * Stores the lookup DataTables it is given and, on construction, builds a comma-separated list of
 * quoted department ids from Departments. Admins get an empty list; anyone else gets each row's
 * idDepartment in single quotes, or one fixed id when the table has no rows.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace DataLayer
{
    public class AllAuxTables
    {

        public DataTable CostCenter { get; set; }
        public DataTable Departments { get; set; }
        public DataTable Devices { get; set; }
        public DataTable Employees { get; set; }
        public DataTable Profiles { get; set; }
        public DataTable Roles { get; set; }
        public string ListDepartments { get; set; }
        public AllAuxTables(DataTable devices, DataTable roles, DataTable profiles,
                           DataTable costCenter, DataTable departments,
                           DataTable employees, bool isAdmin)
        {
            CostCenter = costCenter;
            Departments = departments;
            Devices = devices;
            Employees = employees;
            Profiles = profiles;
            Roles = roles;
            // Departments has to be assigned before this call, because LoadListDepartments reads
            // it.
            LoadListDepartments(isAdmin);
        }

        public void LoadListDepartments(bool isAdmin)
        {
            StringBuilder builder = new StringBuilder();
            if (!isAdmin)
            {
                List<string> departments = new List<string>();
                foreach (DataRow row in Departments.Rows)
                {
                    departments.Add(string.Format("'{0}'", row["idDepartment"]));
                }
                // This keeps the list non-empty for non-admins. For example, two rows give "'a',
                // 'b'", while zero rows give only the fixed id.
                if (departments.Count == 0)
                {
                    departments.Add("'88ef540a-3a00-4187-9cd8-89bd5877e692'");
                }
                builder.Append(string.Join(", ", departments));
            }
            // Admins skip the branch above, so for them the result is an empty string.
            ListDepartments = builder.ToString();
        }
    }
}

/*
 * Holds a small in-memory set of employee records. Employee stores a name, address, Ssn string and
 * age, and Company's constructor seeds a list with three fixed Employee entries that GetEmployees
 * returns.
 */
using System.Collections.Generic;

namespace Sylania.Zentedor
{
    public class Employee
    {
        /// <summary>
        /// Every parameter has a default, so new Employee() gives empty strings and age 0.
        /// </summary>
        public Employee(string name = "", string address = "", string ssn = "", int age = 0)
        {
            Name = name;
            Address = address;
            Ssn = ssn;
            Age = age;
        }
        public string Name
        {
            get;
            set;
        }
        public string Address
        {
            get;
            set;
        }
        public string Ssn
        {
            get;
            set;
        }
        public int Age
        {
            get;
            set;
        }
    }

    public class Company
    {
        public Company()
        {
            m_employees = new List<Employee>();
            m_employees.Add(new Employee("Ana López", "Calle Ejemplo 1, Ciudad Ejemplo",
                "000-00-0001", 30));
            m_employees.Add(new Employee("Luis Torres", "Calle Ejemplo 2, Ciudad Ejemplo",
                "000-00-0002", 23));
            m_employees.Add(new Employee("Marta Ruiz", "Calle Ejemplo 3, Ciudad Ejemplo",
                "000-00-0003", 20));
        }
        /// <summary>
        /// Returns the field itself rather than a copy, so callers that add or remove items change
        /// the company's own list.
        /// </summary>
        public List<Employee> GetEmployees()
        {
            return m_employees;
        }
        private List<Employee> m_employees;
    }
}

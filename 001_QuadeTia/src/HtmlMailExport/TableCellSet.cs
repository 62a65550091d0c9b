/*
 * Sorts table cells into four groups: head, body, foot and whole-table. Each group's list is
 * created empty at construction. Callers fill the groups through the list references the getters
 * return. All joins the groups in a fixed order into a new list.
 */
using System.Collections.Generic;
using mshtml;

namespace HtmlMailExport
{
    class TableCellSet
    {
        List<HTMLTableCell> head;
        List<HTMLTableCell> body;
        List<HTMLTableCell> foot;
        List<HTMLTableCell> table;

        /// <summary>
        /// The setters are private, so these four list references never change after construction
        /// and callers can add to them directly.
        /// </summary>
        public TableCellSet()
        {
            Head = new List<HTMLTableCell>();
            Body = new List<HTMLTableCell>();
            Foot = new List<HTMLTableCell>();
            Table = new List<HTMLTableCell>();
        }

        public List<HTMLTableCell> Head
        {
            get { return this.head; }
            private set { this.head = value; }
        }

        public List<HTMLTableCell> Body
        {
            get { return this.body; }
            private set { this.body = value; }
        }

        public List<HTMLTableCell> Foot
        {
            get { return this.foot; }
            private set { this.foot = value; }
        }

        public List<HTMLTableCell> Table
        {
            get { return this.table; }
            private set { this.table = value; }
        }

        /// <summary>
        /// Builds a new list on each read, so changing the result does not affect the groups. A
        /// cell added to two groups appears twice.
        /// </summary>
        public List<HTMLTableCell> All
        {
            get
            {
                List<HTMLTableCell> all = new List<HTMLTableCell>();

                if(Head != null)
                    all.AddRange(Head);

                if (Body != null)
                    all.AddRange(Body);

                if (Foot != null)
                    all.AddRange(Foot);

                if (Table != null)
                    all.AddRange(Table);

                return all;
            }
        }
    }
}

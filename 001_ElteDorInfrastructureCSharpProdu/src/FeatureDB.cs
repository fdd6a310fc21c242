using System;
using System.Linq;
using System.Text;
using Pelledor.CSharpCommon;
using System.Xml;
using System.Data;

namespace ElteDor.Infrastructure.CSharpProductFeatures
{
    public class FeatureDB : Feature
    {
        #region Fields
        protected DataBase database;
        #endregion

        #region CTORs
        /// <summary>
        /// The base receives the fixed feature name "DB".
        /// </summary>
        public FeatureDB(Product product,DataBase database)
            : base("DB",product)
        {
            this.database=database;
        }
        #endregion

        #region other methods
        /// <summary>
        /// runs a select query and writes its rows and counts into the node.
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <param name="command"></param>
        private  void ParseSelect(XmlNode xmlNode,string command)
        {
            //run the query into a dataTable
            DataTable resTable = database.FetchTable(command);

            //create an atribute rowcount
            XmlAttribute rowsCountAtt=xmlNode.OwnerDocument.CreateAttribute("rowsCount");
            // The counts are written before any rows, so the attributes exist even when the query
            // returns nothing. For example, zero rows gives rowsCount="0" and no r children.
            int rowsCount = resTable.Rows.Count;
            rowsCountAtt.Value =rowsCount.ToString();
            xmlNode.Attributes.Append(rowsCountAtt);
           
            //create an atribute colcount
            XmlAttribute colCountAtt = xmlNode.OwnerDocument.CreateAttribute("colsCount");
            int colsCount = resTable.Columns.Count;
            colCountAtt.Value = colsCount.ToString();
            xmlNode.Attributes.Append(colCountAtt);

            //insert rows to the node
            StringBuilder rowString;
            int colCounter;
            foreach (DataRow dataRow in resTable.Rows)
            {
                //build the row string
                rowString = new StringBuilder();
                // This loop stops one short of the last column, so commas fall only between cells.
                // For example, three cells a, b and c give "a,b,c".
                for (colCounter = 0; colCounter < colsCount-1; colCounter++)
                {
                    rowString.Append(dataRow.ItemArray[colCounter].ToString()+","); //add a comma only to the first cells
                }
                rowString.Append(dataRow.ItemArray[colsCount-1].ToString()); //last cell with columns no comma.

                //append the new row to the node
                XmlNode rowNode = xmlNode.OwnerDocument.CreateElement("r");
                rowNode.InnerText = rowString.ToString();
                xmlNode.AppendChild(rowNode);
            }
        }
        private  void ParseInsert(XmlNode xmlNode, string command)
        {
           
            database.ExeInsertCommand(command);

        }
       
        #endregion

        #region IFeature Members

        public override void getConfig(XmlNode xmlNode)
        {
            

            // A missing query attribute becomes an empty string, which matches no prefix, so the
            // node is left unchanged.
            string query = xmlNode.Attributes["query"]?.Value ?? "";
            
            // The trimmed, lower-cased copy is used only for the prefix tests. The database gets
            // the original query text.
            string trimmedQuery = query.Trim().ToLower();

            
            if (trimmedQuery.StartsWith("select"))
            {
                ParseSelect(xmlNode,query);
            }
            if (trimmedQuery.StartsWith("update"))
            {
             }
            if (trimmedQuery.StartsWith("insert"))
            {
                ParseInsert(xmlNode, query);
            }
            if (trimmedQuery.StartsWith("delete"))
            {

            }
          }

        #endregion
    }
}

/*
 * Builds a list of LoadableObjects by selecting one id column from a table and turning each id
 * into an element through CreateNewObject. Subclasses set the table, id, ordering and restriction
 * fields and override CreateNewObject. Reading Count calls EnsureLoaded, which reaches LoadList
 * through doLoad; doSave saves the base state and then each element in order.
 */
using System;
using System.Data.SqlServerCe;
using Selmerix.DiveTables.PocketPC;
using Selmerix.DiveAssistant.PocketPC;

namespace Selmerix.DiveAssistant
{
    public class TablesLoadableObjectList : LoadableObject
    {
        protected System.Collections.ArrayList ListContents;
        protected string TableName;
        protected string IdColumnName;
        /// <summary>
        /// Must not be null, because LoadList reads its Length; an empty string means no ORDER BY.
        /// </summary>
        protected string OrderByColumnName;
        protected string RestrictionColumnName;
        protected int RestrictionValue; 
        protected bool restricted = false;

        public TablesLoadableObjectList()
        {
            ListContents = new System.Collections.ArrayList();
        }

        protected override void Construct(int anID)
        {
            base.Construct (anID);
            isNewObject = false;		
        }

        /// <summary>
        /// Does not set isDirty, and items added before a load are dropped because LoadList begins
        /// with Clear.
        /// </summary>
        public void Add(LoadableObject anObject)
        {
            ListContents.Add(anObject);
        }
		
        public void Remove(LoadableObject anObject)
        {
            ListContents.Remove(anObject);
        }
		
        public void Clear()
        {
            ListContents.Clear();
        }

        public int Count
        {
            get
            {
                EnsureLoaded();
                return ListContents.Count;
            }
        }

        protected override void doLoad()    
        {
            LoadList();    
        }

        protected override void doSave()
        {
            base.doSave ();		
            for (int i=0;i<Count;i++)
                (ListContents[i] as LoadableObject).Save();
        }

        /// <summary>
        /// The base version returns null, so subclasses override this to build the element for each
        /// id.
        /// </summary>
        protected virtual LoadableObject CreateNewObject(int anId)
        {
            return null;
        }

        protected void LoadList()
        {
            Clear();
			
            string SQLString;
            SqlCeDataReader loReader = null;
			
            // Example: table Dive, id column ID, restricted on DiverID with value 5 and ordered by
            // DiveDate gives SELECT ID FROM Dive WHERE DiverID=5 ORDER BY DiveDate.
            SQLString = "SELECT "+IdColumnName+" FROM "+ TableName;
            if (restricted)
                SQLString = SQLString+" WHERE "+ RestrictionColumnName +"="+ RestrictionValue;
            if (OrderByColumnName.Length > 0)
                SQLString = SQLString+" ORDER BY "+ OrderByColumnName;

            try 
            {
                loReader = PPCTableConnection.RunQuery(SQLString);
                while (loReader.Read()) 
                { 
                    int tempId = PPCTableConnection.getInt(loReader,0); 
                    Add( CreateNewObject(tempId) );
                }
            } 
            catch (Exception e)
            {
                // Errors are logged, not rethrown, so a failed query leaves the list empty or
                // holding the elements read before the failure.
                Log.WriteLog("TablesLoadableObjectList","LoadList",e.ToString());
            } finally
            {
                if (loReader != null)
                    loReader.Close();    
            }		
        }

    }
}

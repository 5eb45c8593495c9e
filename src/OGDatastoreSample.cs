using UnityEngine;
using System.Collections.Generic;

public class OGDatastoreSample : MonoBehaviour {

    private Sample2ndDsModel sample2ndDsModel;

	// Use this for initialization
	void OGRoot_Awake()
    {
        /* OGDatastore */
        OGDatastore.Instance.EnableLogging(true);
        // Bind first, since the loop below edits this same object.
        OGDatastoreSample.OG.db = OGDatastore.Instance.gameDb;

        //update data store version to fit your game version / OGConstant.AppDsVersion
        while (OGDatastoreSample.OG.db.dbDsVersion < OGDatastoreSample.OGConstant.AppDsVersion)
        {
            // Version 0 jumps straight to AppDsVersion, and continue skips the ++, so 0 becomes 1
            // and the loop ends. Other versions below the target go up one at a time. A stored
            // version above the target is left as it is.
            switch (OGDatastoreSample.OG.db.dbDsVersion)
            {
                case 0:
                    OGDatastoreSample.OG.db.dbDsVersion = OGDatastoreSample.OGConstant.AppDsVersion;
                    continue;
            }

            OGDatastoreSample.OG.db.dbDsVersion++;
        }
    }

    // whenever your user enters your result screen, it is a good time to save all OGDatastore models to disk.
    // OnEnter_ResultScreen() is a place for you to put this code.
    public void OnEnter_ResultScreen()
    {
        OGDatastore.Instance.SaveAllModelsToDisk(true);
    }

    public void InitDatastore()
    {
        OGRoot_Awake();
        // Runs after migration. "as" gives null for any other type, and ModifyData then asks for
        // init.
        sample2ndDsModel = OGDatastore.Instance.GetModel<Sample2ndDsModel>() as Sample2ndDsModel;
        Debug.LogFormat("OGDatastoreSample - Datastore Init completed. Current OG.db.dbDsVersion=[ {0} ]\n", (OG.db.dbDsVersion));
    }

    public void ModifyData()
    {
        if(sample2ndDsModel != null)
        {
            sample2ndDsModel.anIntVariable++;

            // Each call adds three entries, "New Object 1" to "New Object 3".
            for (int i = 1; i <= 3; ++i)
            {
                sample2ndDsModel.listOfInnerClasses.Add(new Sample2ndDsModel.InnerClass("New Object " + i));    
            }

            Debug.Log("OGDatastoreSample - After we modifying anIntVariable, sample2ndDsModel.anIntVariable = [ " + sample2ndDsModel.anIntVariable + " ]\n");
        }
        else
        {
            Debug.Log("OGDatastoreSample - Initialize your datastore first.\n");
        }
    }

    public void DebugAllData()
    {

        Debug.Log("OGDatastoreSample - All Data on disk:\n" + OGDatastore.Instance.ReadAllModelsFromDiskAsXmlString() + "\n\n\n");
    }

    public void DeleteAllData()
    {
        OGDatastore.Instance.DeleteModelFromDisk<Sample2ndDsModel>();
        OGDatastore.Instance.DeleteModelFromDisk<GameDb>();
        OGDatastore.Instance.DeleteAllModelsFromDisk();
        // The reference is dropped too, so ModifyData asks for init again.
        sample2ndDsModel = null;

        Debug.Log("OGDatastoreSample - All datas deleted\n\n");
    }

    private static class OGConstant
    {
        /// <summary>
        /// This is OGDatastore version control number, if you need to modify bunch of OBDatastore members, consider to raise version here,
        /// so that your previous users in field wont get error with new Datastore model!
        /// </summary>
        public static readonly int AppDsVersion = 1; //default to 1;
    }

    private static class OG
    {
        public static GameDb db;
    }
}

public class Sample2ndDsModel
{
    public int anIntVariable;
    public float aFloatVariable;
    /// <summary>
    /// anEnumVariable starts as EmumType1, the value 0.
    /// </summary>
    public bool aBoolVariable = true;
    public string aStringVariable = "indeed aStringVariable";
    public enum AnEnumType { EmumType1, EmumType2, EmumType3 }
    public AnEnumType anEnumVariable;
    /// <summary>
    /// Created up front so Add never hits null on a new model.
    /// </summary>
    public List<InnerClass> listOfInnerClasses = new List<InnerClass>();

    public class InnerClass
    {
        /// <summary>
        /// Public parameterless constructor, for code that builds the object before it sets the
        /// fields.
        /// </summary>
        public InnerClass()
        {
            anInnerClassStringVariable = "Inner Class String";
        }

        public InnerClass(string anInnerClassStringVariable)
        {
            this.anInnerClassStringVariable = anInnerClassStringVariable;
        }

        public string anInnerClassStringVariable;
    }
}

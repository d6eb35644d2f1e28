/*
 * Holds a project's ID and three simulation records, for internal, external and showroom, each
 * with dimensions, corner points and a final pose. They are stored as indented UTF-8 XML in
 * projectData.prj inside the project's folder under ProjectManager.projectsPath. Save and Load use
 * the same path, and LoadFromText parses the same format from a string.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

[System.Serializable]
public class ProjectData
{
	public string projectID;
	public SimulationData internalSimulation;
	public SimulationData externalSimulation;
    public SimulationData showroomSimulation;

    [System.Serializable]
    public class SimulationData
    {
		public Vector3Int dimensions;
        public Vector3[] corners;

		//maybe save individually
		public Vector3 finalPosition;
		public Quaternion finalRotation;

        /// <summary>
        /// XmlSerializer needs a parameterless constructor; corners starts as an empty array rather
        /// than null.
        /// </summary>
        public SimulationData()
        {
            dimensions = Vector3Int.zero;
            corners = new Vector3[0];
            finalPosition = Vector3.zero;
        }

        public void SetDimensions(Vector3Int size)
        {
            dimensions = size;
        }

        public void SetCorners(Vector3[] vec)
        {
            corners = vec;
        }

        public void SetPosition(Vector3 vec)
        {
            finalPosition = vec;
        }

		public void SetRotation(Quaternion quat)
		{
			finalRotation = quat;
		}
    }

    /// <summary>
    /// Both constructors create all three records, so none is null on a new project.
    /// </summary>
    public ProjectData()
	{
		internalSimulation = new SimulationData();
		externalSimulation = new SimulationData();
        showroomSimulation = new SimulationData();
    }

    public ProjectData(string id)
	{
		projectID = id;
		internalSimulation = new SimulationData();
		externalSimulation = new SimulationData();
        showroomSimulation = new SimulationData();
	}

	public void Save()
	{
		string path = ProjectManager.projectsPath + projectID;

		if (!System.IO.Directory.Exists(path))
		{
			System.IO.Directory.CreateDirectory(path);
		}

		path += "/projectData.prj";

		Debug.Log("Trying to save to: " + path);
		XmlSerializer ser = new XmlSerializer(typeof(ProjectData));
		// FileMode.Create truncates an existing file, so each save replaces the previous data.
		using (FileStream fs = new FileStream(path, FileMode.Create))
		{
			XmlTextWriter writer = new XmlTextWriter(fs, System.Text.Encoding.UTF8);
			writer.Formatting = Formatting.Indented;
			ser.Serialize(writer, this);
		}
	}

	public static bool Load(string id, out ProjectData prj)
	{
		// Returns false with prj null when the file is missing; parse errors from the serializer
		// are not caught here.
		prj = null;
		string path = ProjectManager.projectsPath + id + "/projectData.prj";

		Debug.Log("Trying to load from " + path);
		if (System.IO.File.Exists(path))
		{
			XmlSerializer ser = new XmlSerializer(typeof(ProjectData));
			using (FileStream fs = new FileStream(path, FileMode.Open))
			using (XmlReader reader = XmlReader.Create(fs, CreateReaderSettings()))
			{
				prj = (ProjectData)ser.Deserialize(reader);
				return true;
			}
		}

		return false;
	}

	public static ProjectData LoadFromText(string text)
	{
		XmlSerializer ser = new XmlSerializer(typeof(ProjectData));
		// Trims first because an XML declaration must start at the very beginning of the text.
		using (XmlReader reader = XmlReader.Create(new StringReader(text.Trim()), CreateReaderSettings()))
		{
			return (ProjectData)ser.Deserialize(reader);
		}
	}

	static XmlReaderSettings CreateReaderSettings()
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		// DTDs are ignored and no resolver is set, so external references are not fetched.
		settings.DtdProcessing = DtdProcessing.Ignore;
		settings.XmlResolver = null;
		return settings;
	}
}

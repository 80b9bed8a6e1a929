/*
 * Saves which project was completed last and derives the current and next projects from GameData's
 * ordered project list, one and two places after it. Init must run after construction or loading
 * to fill the list and the two derived projects. Setting LastCompletedProject recomputes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

/// <summary>
/// Real data of custom project elements. Keeps what does player have.
/// </summary>
[Serializable]
public class ProjectState : ISerializable
{
    public bool isConditionalTutorialCompleted;
    private int lastCompletedProject;
    [NonSerialized]
    ProjectData currentProjectData;
    [NonSerialized]
    ProjectData nextProjectData;
    [NonSerialized]
    List<ProjectData> projectDatas;

    public ProjectState()
    {

    }

    public ProjectState(SerializationInfo info, StreamingContext context)
    {
        // Only the index and the flag are read here; the project fields stay unset until Init.
        this.lastCompletedProject = (int)info.GetValue("lastCompletedProject", typeof(int));
        this.isConditionalTutorialCompleted = (bool)info.GetValue("isConditionalTutorialCompleted", typeof(bool));
    }

    public ProjectState(int lastCompletedProjectId) {
        lastCompletedProject = lastCompletedProjectId;
    }

    public int LastCompletedProject
    {
        get {
            return lastCompletedProject;
        }

        set {
            lastCompletedProject = value;
            // Needs projectDatas, so Init must have run before this setter is used.
            UpdateProjectState();
        }
    }

    public ProjectData CurrentProjectData {
        get {
            return currentProjectData;
        }
    }

    public ProjectData NextProject {
        get {
            return nextProjectData;
        }
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("lastCompletedProject", this.lastCompletedProject);
        info.AddValue("isConditionalTutorialCompleted", this.isConditionalTutorialCompleted);
    }

    public void Init()
    {
        currentProjectData = new ProjectData();
        nextProjectData = new ProjectData();
        projectDatas = GameData.instance.projectDatas;
        UpdateProjectState();
    }

    void UpdateProjectState()
    {
        UpdateProjectData(ref currentProjectData, 1);
        UpdateProjectData(ref nextProjectData, 2);
    }

    void UpdateProjectData(ref ProjectData project, int offset)
    {
        // Example: with three projects and lastCompletedProject 1, the current project is index 2
        // and the next is null. A fresh game's -1 gives indexes 0 and 1.
        int projectIndex = lastCompletedProject + offset;
        if (projectIndex < projectDatas.Count)
        {
            project = projectDatas[projectIndex];
        }
        else
        {
            // Null means no project is left at this offset.
            project = null;
        }
    }
}

using System;
using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
public class LevelDefinitions
{

    private string numberOfLevelsField;

    private LevelDefinitionsLevel[] levelField;

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string NumberOfLevels
    {
        get
        {
            return this.numberOfLevelsField;
        }
        set
        {
            this.numberOfLevelsField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Level", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public LevelDefinitionsLevel[] Level
    {
        get
        {
            return this.levelField;
        }
        set
        {
            this.levelField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class LevelDefinitionsLevel
{

    private string backgroundField;
    private string gameBoardField;
    private string blockLauncherField;
    private string levelProgressBarField;
    private string levelProgressField;
    private string newPieceTimingInMillisecondsField;
    private string dropSpeedField;
    private string nameField;
    private string rangeOfBlocksField;
    private string blockSizeXField;
    private string blockSizeYField;
    private string videoField;
    private string pointsToNextLevelField;

    private LevelDefinitionsLevelPowerBlockTypes[] powerBlockTypesField;

    private LevelDefinitionsLevelPossibleBlocksBlock[] possibleBlocksField;

    private string numberField;

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Background
    {
        get
        {
            return this.backgroundField;
        }
        set
        {
            this.backgroundField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string GameBoard
    {
        get
        {
            return this.gameBoardField;
        }
        set
        {
            this.gameBoardField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string BlockLauncher
    {
        get
        {
            return this.blockLauncherField;
        }
        set
        {
            this.blockLauncherField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string LevelProgressBar
    {
        get
        {
            return this.levelProgressBarField;
        }
        set
        {
            this.levelProgressBarField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string LevelProgress
    {
        get
        {
            return this.levelProgressField;
        }
        set
        {
            this.levelProgressField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string NewPieceTimingInMilliseconds
    {
        get
        {
            return this.newPieceTimingInMillisecondsField;
        }
        set
        {
            this.newPieceTimingInMillisecondsField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string DropSpeed
    {
        get
        {
            return this.dropSpeedField;
        }
        set
        {
            this.dropSpeedField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Name
    {
        get
        {
            return this.nameField;
        }
        set
        {
            this.nameField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string RangeOfBlocks
    {
        get
        {
            return this.rangeOfBlocksField;
        }
        set
        {
            this.rangeOfBlocksField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string BlockSizeX
    {
        get
        {
            return this.blockSizeXField;
        }
        set
        {
            this.blockSizeXField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string BlockSizeY
    {
        get
        {
            return this.blockSizeYField;
        }
        set
        {
            this.blockSizeYField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Video
    {
        get
        {
            return this.videoField;
        }
        set
        {
            this.videoField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PointsToNextLevel
    {
        get
        {
            return this.pointsToNextLevelField;
        }
        set
        {
            this.pointsToNextLevelField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("PowerBlockTypes", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public LevelDefinitionsLevelPowerBlockTypes[] PowerBlockTypes
    {
        get
        {
            return this.powerBlockTypesField;
        }
        set
        {
            this.powerBlockTypesField = value;
        }
    }

    [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    [System.Xml.Serialization.XmlArrayItemAttribute("Block", typeof(LevelDefinitionsLevelPossibleBlocksBlock), Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
    public LevelDefinitionsLevelPossibleBlocksBlock[] PossibleBlocks
    {
        get
        {
            return this.possibleBlocksField;
        }
        set
        {
            this.possibleBlocksField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string Number
    {
        get
        {
            return this.numberField;
        }
        set
        {
            this.numberField = value;
        }
    }
}

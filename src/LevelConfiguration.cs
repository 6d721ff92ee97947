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

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class LevelDefinitionsLevelPowerBlockTypes
{

    private string numberOfPowerBlocksField;
    private LevelDefinitionsLevelPowerBlockTypesPowerBlock[] powerBlockField;

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string NumberOfPowerBlocks
    {
        get
        {
            return this.numberOfPowerBlocksField;
        }
        set
        {
            this.numberOfPowerBlocksField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("PowerBlock", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public LevelDefinitionsLevelPowerBlockTypesPowerBlock[] PowerBlock
    {
        get
        {
            return this.powerBlockField;
        }
        set
        {
            this.powerBlockField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class LevelDefinitionsLevelPowerBlockTypesPowerBlock
{

    private string valueField;

    [System.Xml.Serialization.XmlTextAttribute()]
    public string Value
    {
        get
        {
            return this.valueField;
        }
        set
        {
            this.valueField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class LevelDefinitionsLevelPossibleBlocksBlock
{

    private string numberField;
    private string nameField;
    private string typeField;
    private string imagePathField;
    private string imagePathRightField;
    private string imagePathLeftField;
    private string imagePathActiveField;
    private string pointValueField;
    private string probabilityField;
    private LevelDefinitionsLevelPossibleBlocksBlockAnimation[] animationField;

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
    public string Type
    {
        get
        {
            return this.typeField;
        }
        set
        {
            this.typeField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ImagePath
    {
        get
        {
            return this.imagePathField;
        }
        set
        {
            this.imagePathField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ImagePathRight
    {
        get
        {
            return this.imagePathRightField;
        }
        set
        {
            this.imagePathRightField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ImagePathLeft
    {
        get
        {
            return this.imagePathLeftField;
        }
        set
        {
            this.imagePathLeftField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ImagePathActive
    {
        get
        {
            return this.imagePathActiveField;
        }
        set
        {
            this.imagePathActiveField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PointValue
    {
        get
        {
            return this.pointValueField;
        }
        set
        {
            this.pointValueField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Probability
    {
        get
        {
            return this.probabilityField;
        }
        set
        {
            this.probabilityField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Animation", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public LevelDefinitionsLevelPossibleBlocksBlockAnimation[] Animation
    {
        get
        {
            return this.animationField;
        }
        set
        {
            this.animationField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class LevelDefinitionsLevelPossibleBlocksBlockAnimation
{

    private string maxFramesField;
    private LevelDefinitionsLevelPossibleBlocksBlockAnimationFrame[] frameField;

    [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string MaxFrames
    {
        get
        {
            return this.maxFramesField;
        }
        set
        {
            this.maxFramesField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("Frame", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public LevelDefinitionsLevelPossibleBlocksBlockAnimationFrame[] Frame
    {
        get
        {
            return this.frameField;
        }
        set
        {
            this.frameField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
public class LevelDefinitionsLevelPossibleBlocksBlockAnimationFrame
{

    private string valueField;

    [System.Xml.Serialization.XmlTextAttribute()]
    public string Value
    {
        get
        {
            return this.valueField;
        }
        set
        {
            this.valueField = value;
        }
    }
}

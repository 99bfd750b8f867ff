/// <summary>
/// Declares three enums, each first member being zero, the default value.
/// </summary>
public enum WordFilterMode{
	NONE,
	BLACK_LIST,
	WHITE_LIST
}

public enum WordPrefabCreationMode
{
    NONE,
    DUPLICATE
};

public enum WordTemplateMode
{
	Template,
	SpecificWord
}

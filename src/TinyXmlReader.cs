/// <summary>
/// Forward-only scanner over an XML string without a full parser. Read moves to the next '&lt;' and
/// takes the tag name up to the first space or '&gt;'; a leading '/' marks a closing tag. For
/// opening tags with attributes it counts '=' signs and fills the attributes and attributeValues
/// arrays with names and quoted values. Read returns false at the end of the string, when no '&gt;'
/// follows, or at a "&lt;!--" comment. GetContents returns the raw text from just after the current
/// tag's '&gt;' to the next '&lt;', so call it right after reading an opening tag. Read(endingTag)
/// also returns false at that closing tag.
/// </summary>
public class TinyXmlReader
{
    private int idx = 0;
    private string xmlString = string.Empty;

    public string tagName = string.Empty;
    public bool isOpeningTag = false;
    public bool isAttributes = false;
    
    public string[] attributes;
    public string[] attributeValues;

    public TinyXmlReader(string newXmlString)
    {
        xmlString = newXmlString;
    }

    int NextIndexOf(char _c, int _i)
    {
        for (int i = _i; i < xmlString.Length; ++i)
        {
            if (xmlString[i] == _c)
                return i;
        }

        return -1;
    }

    int PrevIndexOf(char _c, int _i)
    {
        for (int i = _i; i > 0; --i)
        {
            if (xmlString[i] == _c)
                return i;
        }

        return -1;
    }

    public bool Read()
    {
        if (idx > -1)
            idx = xmlString.IndexOf("<", idx);
        if (idx == -1)
            return false;

        idx++;
        int endIdx = NextIndexOf('>', idx);
        int endIdx2 = NextIndexOf(' ', idx);
        isAttributes = false;
        if (endIdx2 != -1 && endIdx2 < endIdx)
            isAttributes = true;

        if (endIdx2 == -1 || endIdx < endIdx2)
            endIdx2 = endIdx;
        if (endIdx == -1)
            return false;


        tagName = xmlString.Substring(idx, endIdx2 - idx);

        // Stop reading at comment blocks
        if (tagName == "!--")
        {
            return false;
        }

        idx = endIdx;

        if (tagName.StartsWith("/"))
        {
            isOpeningTag = false;
            tagName = tagName.Remove(0, 1);
        }
        else
        {
            isOpeningTag = true;

            if (isAttributes)
            {
                int startAt = endIdx2 + 1;

                int countAttributes = 0;

                int j = startAt;
                bool readingAttributeName = true;
                bool readingAttributeValue = false;

                string attributeName = string.Empty;
                string attributeValue = string.Empty;

                // Count the Attributes
                while (xmlString[j] != '>')
                {
                    if (xmlString[j] == '=')
                        countAttributes++;
                    j++;
                }

                j = startAt;
                attributes = new string[countAttributes];
                attributeValues = new string[countAttributes];
                int cur = 0;

                while (xmlString[j] != '>')
                {
                    if (xmlString[j] == '=')
                    {
                        attributes[cur] = attributeName;
                        attributeName = string.Empty;
                        readingAttributeName = false;
                    }
                    else if (xmlString[j] == '\"')
                    {
                        if (!readingAttributeValue)
                        {
                            readingAttributeValue = true;
                        }
                        else
                        {
                            readingAttributeValue = false;
                            attributeValues[cur] = attributeValue;
                            attributeValue = string.Empty;
                            cur++;
                        }
                    }
                    //ignore space or /
                    else if (!readingAttributeName && !readingAttributeValue && xmlString[j] != ' ' && xmlString[j] != '/')
                    {
                        readingAttributeName = true;
                    }

                    if (readingAttributeName)
                    {
                        attributeName += xmlString.Substring(j, 1);
                    }
                    else if (readingAttributeValue && xmlString[j] != '\"')
                    {
                        attributeValue += xmlString.Substring(j, 1);
                    }

                    j++;
                }
            }
        }

        return true;
    }

    public bool Read(string endingTag)
    {
        bool result = Read();

        // did we finish reading the xml?
        if (tagName == endingTag && !isOpeningTag)
            result = false;

        return result;
    }


    public string GetContents()
    {
        int nextIndex = NextIndexOf('<', idx + 1);
        int startIndex = idx + 1;
        string tmpString = xmlString.Substring(startIndex, nextIndex - startIndex);
        return tmpString;
    }
}

/*
 * Extends the UI Text component with inline emoticons. Assigning text runs processingText, which
 * strips emoticon markup, puts two full-width spaces where each numbered code stood, and records
 * each code's type, name and output character range as SmiliesData. generateSmiliesData releases
 * the previous emoticons through SmiliesLoader.Instance. It then reads the layout generator's
 * character positions for each range, converts them to coordinates around the pivot and asks the
 * loader to create the objects. resetSmiliesDataPosition repeats the position maths for objects
 * already made, and OnDestroy releases them.
 */
using UnityEngine.UI;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

namespace UIEx
{
    /// <summary>
    /// 支持表情图文混排的文本组件
    /// </summary>
    public class RichText : Text
    {
        /// <summary>
        /// Entries from the latest text assignment; generateSmiliesData replaces the list as a
        /// whole, and cleanSmiliesData clears it through the loader.
        /// </summary>
        private List<SmiliesData> m_lstSmiliesData = new List<SmiliesData>();
        public List<SmiliesData> smiliesData
        {
            get { return m_lstSmiliesData; }
        }

        /// <summary>
        /// Generator positions are divided by pixelsPerUnit to get local units, then shifted by the
        /// origin offsets. Example: cursor (40, -12) at pixelsPerUnit 2 with offsets (100, -25)
        /// gives (120, -31).
        /// </summary>
        private Vector2 getRichdataPosition(Vector2 srcpos, float xOffset, float yOffset) {            
            Vector2 vResult = srcpos;
            vResult.x = vResult.x / pixelsPerUnit;
            vResult.y = vResult.y / pixelsPerUnit;
            vResult.x += xOffset;
            vResult.y += yOffset;
            return vResult;
        }

        private void generateSmiliesData(List<SmiliesData> lst_smilies)
        {
            // Releases the old entries before the new list is assigned; the Clear inside
            // cleanSmiliesData would empty the new list if it ran afterwards.
            cleanSmiliesData();
            m_lstSmiliesData = lst_smilies;
            if (m_lstSmiliesData.Count == 0)
            {
                return;
            }
            int _iSmiliesCount = m_lstSmiliesData.Count;

            float rect_width = 0f;
            float rect_height = preferredHeight;
            // Width is the rect width when text overflows horizontally, otherwise the preferred
            // width; height here is always the preferred height.
            if( HorizontalWrapMode.Overflow == horizontalOverflow) {
                rect_width = rectTransform.sizeDelta.x;
            }
            else {
                rect_width = preferredWidth;
            }
            
            Vector2 anchorOrigin = GetTextAnchorPivot(alignment);
            Vector2 myPivot = rectTransform.pivot;

            //添加我的偏移
            float xOrigin = (0.5f - anchorOrigin.x) * rect_width;
            // Offsets run from the text anchor to the centre, then from the centre to the pivot.
            // Example: UpperLeft alignment gives anchor (0, 1); with width 200, height 50 and
            // pivot (0.5, 0.5), xOrigin is 100 and yOrigin is -25.
            float yOrigin = (0.5f - anchorOrigin.y) * rect_height;
            xOrigin = xOrigin + (myPivot.x - 0.5f) * rect_width;
            yOrigin = yOrigin + (myPivot.y - 0.5f) * rect_height;
            var chars = cachedTextGeneratorForLayout.characters;
            for( int i = 0; i < _iSmiliesCount; ++i) {             
                SmiliesData _stSmiliesData = m_lstSmiliesData[i];
                // A range that starts past the generated characters, such as text cut off by the
                // rect, gets no emoticon.
                if(_stSmiliesData.m_iStartIndex < chars.Count)
                {
					Vector2 startPos = getRichdataPosition (chars [_stSmiliesData.m_iStartIndex].cursorPos, xOrigin, yOrigin);
                    Vector2 endPos = startPos;
                    // The end is the right edge of the last character. If that character is
                    // missing, the end equals the start.
                    if (_stSmiliesData.m_iEndIndex < chars.Count)
                    {
                        var characterInfo = chars[_stSmiliesData.m_iEndIndex];
                        Vector2 vEndPos = characterInfo.cursorPos;
                        vEndPos.x += characterInfo.charWidth;
						endPos = getRichdataPosition(vEndPos, xOrigin, yOrigin);
                    }
					// Creating and placing the object is left to the loader, which also receives
					// the anchor, font size and width.
					SmiliesLoader.Instance.generateSmilies (this,_stSmiliesData, startPos, endPos, anchorOrigin, fontSize, rect_width);
                }
            }
        }

        /// <summary>
        /// Re-places emoticon objects that already exist after a layout change, without parsing the
        /// text again; only the start position is applied.
        /// </summary>
        public void resetSmiliesDataPosition() {
            if (m_lstSmiliesData.Count == 0)
            {
                return;
            }

            int _iSmiliesCount = m_lstSmiliesData.Count;
            float rect_width = 0f;
            float rect_height = 0f;
            if (HorizontalWrapMode.Overflow == horizontalOverflow)
            {
                rect_width = rectTransform.sizeDelta.x;
            }
            else
            {
                rect_width = preferredWidth;
            }

            // Unlike generateSmiliesData, the height follows the rect when text overflows
            // vertically.
            if (VerticalWrapMode.Overflow == verticalOverflow)
            {
                rect_height = rectTransform.sizeDelta.y;
            }
            else
            {
                rect_height = preferredHeight;
            }

            var chars = cachedTextGeneratorForLayout.characters;
            Vector2 anchorOrigin = GetTextAnchorPivot(alignment);
            float xOrigin = (0.5f - anchorOrigin.x) * rect_width;
            float yOrigin = (0.5f - anchorOrigin.y) * rect_height;
            Vector2 myPivot = rectTransform.pivot;

            //添加我的偏移
            xOrigin = xOrigin + (myPivot.x - 0.5f) * rect_width;
            yOrigin = yOrigin + (myPivot.y - 0.5f) * rect_height;
            for( int i = 0; i < _iSmiliesCount; ++i)
            {
                SmiliesData _stSmiliesData = m_lstSmiliesData[i];
                // Entries the loader made no object for are skipped.
                if(null == _stSmiliesData.m_obj ) {
                    continue; 
                }
                if(_stSmiliesData.m_iStartIndex < chars.Count)
                {
                    RectTransform _obj = _stSmiliesData.m_obj.transform as RectTransform;
					Vector2 startPos = getRichdataPosition (chars [_stSmiliesData.m_iStartIndex].cursorPos, xOrigin, yOrigin); 
                    _obj.anchoredPosition = startPos;
                }
            }
        }
        private void cleanSmiliesData()
        {
            if (m_lstSmiliesData.Count == 0)
            {
                return;
            }
            // The loader receives the old list to dispose of its objects before the list is
            // cleared.
            SmiliesLoader.Instance.cleanChildList(gameObject, m_lstSmiliesData);
            m_lstSmiliesData.Clear();
        }

        public override string text
        {
            get {
               return base.text;
            }
            set
            {
                // Null or empty text clears the emoticons, but only when there was text before.
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text))
                        return;
                    m_Text = "";
                    SetVerticesDirty();
                    cleanSmiliesData();
                }
                else
                {
                    List<SmiliesData> lst_smilies = new List<SmiliesData>();
                    string _strText = processingText(value, lst_smilies);
                    // The text is also rebuilt when the stripped text is unchanged but contains
                    // emoticons, because each assignment rebuilds the emoticon list.
                    if (m_Text != _strText || lst_smilies.Count > 0)
                    {
                        m_Text = _strText;
                        SetVerticesDirty();
                        SetLayoutDirty();
                        generateSmiliesData(lst_smilies);
                    }
                }
            }
        }

        /// <summary>
        /// 获取文字高度
        /// </summary>
        public override float preferredHeight
        {
            get
            {                            
                return base.preferredHeight;
            }
        }

        /// <summary>
        /// 获取文字长度
        /// </summary>
        public override float preferredWidth
        {
            get
            {                
                return base.preferredWidth;
            }
        }

        /// <summary>
        /// Walks the input once, copying plain characters and recording emoticons. _index_offset is
        /// how many more input than output characters have been consumed, so an input index minus
        /// the offset gives the output index.
        /// </summary>
        private string processingText(string _text, List<SmiliesData> _lst_smilies)
        {
            StringBuilder _strText = new StringBuilder();
            int _iLength = _text.Length;
            int _index_offset = 0;
            string _temp_num = string.Empty;
            int _i = 0;
            while( _i < _iLength) {
                if( '#' == _text[_i]) {	// 找到 #,处理#3##这种写法
                    bool _b_find = true;
                    // A '#' right after "<color=" belongs to a colour value and is copied as plain
                    // text.
                    int _start = _i - 7;
                    if (_start >= 0)
                    {
                        string _tt = _text.Substring(_start, 7);
                        if ("<color=" == _tt)
                        {
                            _b_find = false;
                        }
                    }
                    if( _b_find) {
                        _temp_num = string.Empty;
                        int _j = _i;
                        // Collects the run of digits after '#'; _j is left on the last digit, or one
                        // past it when the run ends the text.
                        for( ++_j; _j < _iLength; ++_j) {	// 截至到非数字, 得到数字
                            if( '0' <= _text[_j] && _text[_j] <= '9') {
                                _temp_num += _text[_j];
                            }
                            else {
                                --_j;	//处理#3###10#这种情况
                                break;
                            }
                        }
                        // 向前找最长表情数字
                        var len = _temp_num.Length;
                        // k counts digits dropped from the end until the longest prefix the loader
                        // accepts remains. Example: for "#123x" where 123 is not an emoticon but
                        // 12 is, k is 1, "#12" is consumed and 3 stays as text.
                        int k = 0;
                        while (len > 0)
                        {
                            string str = _temp_num.Substring(0, len);
                            int num = 0;
                            if (int.TryParse(str, out num) && SmiliesLoader.Instance.isSmilies(num.ToString()))
                            {
                                _temp_num = str;
                                break;
                            }
                            len--;
                            k++;
                        }
                        // When the digits end the text, _j has run to the end; stepping back puts
                        // it on the last digit, as in the other case.
                        if (_j == _iLength) {
                            _j--;
                        }
                        // _j now points at the last kept digit.
                        _j = _j - k;                        
                        if(_temp_num != string.Empty) {
                            int _num = 0;
                            if(int.TryParse(_temp_num, out _num) && SmiliesLoader.Instance.isSmilies(_num.ToString())) {
                                // The length covers '#' and the kept digits. Example: "a#12b" with
                                // 12 accepted gives length 3, start 1 and end 3. Two spaces
                                // replace three characters, so the offset grows by 1.
                                int _length = _j - _i + 1;
                                int _iStartIndex = _i - _index_offset;
                                int _iEndIndex   = _iStartIndex + _length - 1;
                                SmiliesData _smiliesData = new SmiliesData(0, _num.ToString(), _iStartIndex, _iEndIndex);
                                _lst_smilies.Add(_smiliesData);
                                _i += _length;
                                _strText.Append("　　");	//占2个汉字，用于显示表情。
                                _index_offset += _length - 2;
                                continue;
                            }
                        }
                    }
                }
                //处理#123#这种格式
                else if('#' == _text[_i] && (_i + 4 < _iLength) && '#' == _text[_i+4]) {
                    string strNum = _text.Substring(_i+1, 3);
                    int iNum = 0;
                    if(int.TryParse(strNum, out iNum)) {
                        int _startIndex = _i- _index_offset;
                        SmiliesData _smiliesData = new SmiliesData(0, strNum, _startIndex, _startIndex+2);
                        _lst_smilies.Add(_smiliesData);
                        _i += 5;                       
                        _strText.Append("　　");
                        _index_offset += 3;
                        continue;
                    }
                }
                else if(('[' == _text[_i]) && (_i + 2 < _iLength) && ('1' <= _text[_i+2] && _text[_i+2] <= '9') && ('$' == _text[_i+1])) {
                    // A "[$" followed by a digit from 1 to 9 starts a bracketed entry. The bracket
                    // text is kept in the output without the '$' and that digit, and the whole
                    // source bracket becomes a type 1 entry.
                    int _start = _i;
                    int _end = -1;
                    // 从类似样式: [$33]kk2[$69]45[$33] 中找到 [$33], kk2[$69] 
                    for( ; _i < _iLength; ++_i) {	  
                        if( _i == _start + 1 || _i == _start + 2) {	//跳过'$'和其后的第一个字符
                            _index_offset += 1;
                        }
                        else {
                            _strText.Append(_text[_i]);
                        }
                        if(']' == _text[_i]) {
                            _end = _i;
                            _i+=1;
                            break;
                        }
                    }
                    // Without a closing bracket, the rest of the text is copied and no entry is
                    // recorded.
                    if(-1 != _end) {
                        string hotName = _text.Substring(_start, _end - _start + 1);
                        // The offset already includes the two skipped characters, so the range
                        // gives the output positions of '[' and ']'. Example: "x[$3ab]" becomes
                        // "x[ab]" with start 1 and end 4.
                        SmiliesData _smiliesData = new SmiliesData(1, hotName, _start - (_index_offset-2), _end - _index_offset);
                        _lst_smilies.Add(_smiliesData);
                    }
                    continue;
                }
                // Any '#' without an accepted code falls through to here and is copied as is.
                _strText.Append(_text[_i]);
                ++_i;
            }

            return _strText.ToString();
        }

        protected override void OnDestroy() {
            // Emoticon objects are released before the base Text cleans up.
            cleanSmiliesData();
            base.OnDestroy();
        }
    }
}

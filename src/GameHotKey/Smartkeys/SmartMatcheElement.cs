/*
 * Holds one smart-key rule: an image name, a key code, an optional function point, the similarity
 * to accept, a handling code, a search rectangle and a cycle-update flag, each behind a get/set
 * pair.
 */
using System;
using OpenCvSharp;

namespace EvlaZo.GameHotKey.Smartkeys
{
    public class SmartMatcheElement
    {
        private string funcPoint;
        private string findImgName;
        private string keyCode;
        private bool m_isCycleUpdate = true;
        /// <summary>
        /// Copied from the shared constant when the element is built, so later changes to
        /// SMART_MATCH_SIM affect only elements created afterwards.
        /// </summary>
        private Single sim = SmartMatchConstant.SMART_MATCH_SIM;//相似度
        private int handleVal = 3;//处置方式
        //查找图片区域
        private Rect findRect = default(Rect);

        public SmartMatcheElement(string funcPoint, string findImgName, string keyCode)
        {
            this.funcPoint = funcPoint;
            this.findImgName = findImgName;
            this.keyCode = keyCode;
        }

        /// <summary>
        /// Leaves funcPoint null, so getFuncPoint returns null on elements made this way.
        /// </summary>
        public SmartMatcheElement(string findImgName, string keyCode)
        {
            this.findImgName = findImgName;
            this.keyCode = keyCode;
        }

        public string getFuncPoint() { return funcPoint; }
        public void setFuncPoint(string funcPoint) { this.funcPoint = funcPoint; }
        public string getFindImgName() { return findImgName; }
        public void setFindImgName(String findImgName) { this.findImgName = findImgName; }
        public string getKeyCode() { return keyCode; }
        public void setKeyCode(string keyCode) { this.keyCode = keyCode; }
        public bool isCycleUpdate() { return m_isCycleUpdate; }
        public void setCycleUpdate(bool isCycleUpdate) { m_isCycleUpdate = isCycleUpdate; }
        public Single getSim() { return sim; }
        public void setSim(Single sim) { this.sim = sim; }
        public int getHandleVal() { return handleVal; }
        public void setHandleVal(int handleVal) { this.handleVal = handleVal; }
        /// <summary>
        /// Rect is a struct, so this returns a copy; changing its fields leaves the element
        /// unchanged, and setFindRect must be used instead.
        /// </summary>
        public Rect getFindRect() { return findRect; }
        public void setFindRect(Rect findRect) { this.findRect = findRect; }
    }
}

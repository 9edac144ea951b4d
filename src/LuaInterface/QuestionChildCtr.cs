/*
 * Drives one survey question. InitQuestions sets the text from the question id, clears every
 * toggle and resets the choice. GetTenValue reads the answer back, preferring toggles over the
 * stored choice.
 */
using UnityEngine;

namespace LuaInterface
{
    /// <summary>
    /// 问卷的一道题: 题目和选中的答案
    /// </summary>
    public class QuestionChildCtr : MonoBehaviour
    {
        public UILabel question;
        public UIToggle[] answers;

        public msg_ques data;
        //选中的答案(从1开始, 0 未选)
        public int choice = 0;

        public void InitQuestions(msg_ques ques, bool isgot)
        {
            data = ques;
            choice = 0;
            // The question text is looked up in the "questions" language section by the numeric
            // id.
            question.text = SystemManager.database.GetLanguagePark("questions", ques.id.ToString());
            if (answers != null)
            {
                for (int i = 0; i < answers.Length; i++)
                {
                    if (answers[i] != null)
                    {
                        answers[i].value = false;
                    }
                }
            }
        }

        public void SetChoice(int idx)
        {
            choice = idx;
        }

        /// <summary>
        /// 选中的答案, 未选返回0
        /// </summary>
        public int GetTenValue()
        {
            if (answers != null)
            {
                for (int i = 0; i < answers.Length; i++)
                {
                    if (answers[i] != null && answers[i].value)
                    {
                        // The first toggle that is on wins and is reported one-based; e.g. the
                        // third toggle gives 3.
                        return i + 1;
                    }
                }
            }
            // With no toggle on, the value set through SetChoice is returned, which InitQuestions
            // resets to 0.
            return choice;
        }
    }
}

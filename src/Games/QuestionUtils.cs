using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Games
{
    public static class QuestionUtils
    {
        /// <summary>
        /// An arithmetic question whose answer is 1..maxResult, built of numbersCount numbers, with
        /// answersCount distinct choices that include the answer, in random order. Colored puts
        /// the numbers in [COLOR_1]..[COLOR_3] markup, for the panel to fill in.
        /// </summary>
        public static void CreateSimpleQuestion(int maxResult, int numbersCount, int answersCount,
            out string question, out int validAnswer, out List<int> answers, bool colored)
        {
            validAnswer = Random.Range(1, maxResult + 1);
            question = MathExpressionUtil.CreateMathExpression(validAnswer, numbersCount);

            if (colored)
            {
                var index = 0;
                question = Regex.Replace(question, "[0-9]+", m => "[COLOR_" + (index++ % 3 + 1) + "]" + m.Value + "[-]");
            }

            answers = new List<int> { validAnswer };
            while (answers.Count < answersCount)
            {
                var wrong = Random.Range(1, maxResult * 2 + 1);
                if (!answers.Contains(wrong))
                    answers.Add(wrong);
            }

            answers.Shuffle();
        }
    }
}

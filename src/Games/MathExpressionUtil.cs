/*
 * Builds a random arithmetic expression string whose value is a given integer.
 * Expression.Randomize splits one number into an operator and two operands that produce it. The
 * CreateMathExpression helpers build a Node tree by splitting the root result and then splitting
 * one or both operands again. Counts 1, 2 and 3 give that many numbers; any other count, zero and
 * negatives included, gives four. CreateString walks the tree in order and wraps every non-root
 * operation in parentheses, so the text evaluates to the result. Randomness comes from
 * UnityEngine.Random.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Games {
    public static class MathExpressionUtil {
        /// <summary>
        /// Enum values index Operators, so the two must stay in the same order; Mul is shown as
        /// "x".
        /// </summary>
        public enum Operator { Add = 0, Sub = 1, Mul = 2, Div = 3 }
        public static string[] Operators = new string[] { "+", "-", "x", "/" };

        /// <summary>
        /// A tree node is either an operation with Left and Right children or a leaf holding Value.
        /// Each constructor sets one and nulls the other. The empty constructor leaves both null,
        /// which CreateString rejects.
        /// </summary>
        public class Node {
            public Operator? Operator;
            public int? Value;
            public Node Left;
            public Node Right;

            public Node() { }

            public Node(Operator op, Node left = null, Node right = null) {
                Operator = op;
                Value = null;
                Left = left;
                Right = right;
            }

            public Node(int value, Node left = null, Node right = null) {
                Operator = null;
                Value = value;
                Left = left;
                Right = right;
            }
        }

        /// <summary>
        /// One binary operation whose LValue and RValue combine to the number passed to Randomize.
        /// </summary>
        public class Expression {
            public Operator Operator;
            public int LValue;
            public int RValue;

            public Expression() { }

            public Expression(Operator op, int lvalue, int rvalue) {
                Operator = op;
                LValue = lvalue;
                RValue = rvalue;
            }

            /// <summary>
            /// Enables each operator only for results that suit it, picks one at random, then
            /// derives the operands. Add needs result &gt; 6, Sub needs 10 &lt; result &lt; 50, and
            /// Mul needs result &gt; 10 with a factor of 2, 3 or 4. Div needs result * 2 &lt; 50;
            /// the other three products are smaller, so they add nothing. So 6 can only become a
            /// division such as 24/4, while 30 may become an addition, a subtraction or a
            /// multiplication.
            /// </summary>
            public void Randomize(int result) {
                var addb = result > 6;
                var subb = result < 50 && result > 10;
                var mulb = result > 10 && (result % 4 == 0 || result % 3 == 0 || result % 2 == 0);
                var divb = (result * 5 < 50 || result * 4 < 50 || result * 3 < 50 || result*2<50);
                Operator = GetRandomOperator(addb, subb, mulb, divb);
            
                switch (Operator) {
                    case Operator.Add:
                        // The left operand is drawn from [result/4, result/2) using integer
                        // division: 20 gives 5..9 and 7 gives 1 or 2. The right operand is the
                        // remainder, and the pair may be swapped because addition is commutative.
                        LValue = Random.Range(result / 4, result / 2);
                        RValue = result - LValue;
                        SwapRandomed(ref LValue, ref RValue);
                        break;
                    case Operator.Sub:
                        // The minuend is result plus an extra of a quarter to a half: 20 with an
                        // extra of 7 gives 27 - 7. The operands are not swapped, since subtraction
                        // isn't commutative.
                        LValue = result + Random.Range(result / 4, result / 2);
                        RValue = LValue - result;
                        break;
                    case Operator.Mul:
                        var factors = new List<int>();
                        if (result % 4 == 0) factors.Add(4);
                        if (result % 3 == 0) factors.Add(3);
                        if (result % 2 == 0) factors.Add(2);
                        // These checks match mulb, so the list is never empty here. For 12 with
                        // factor 3, the operands are 4 and 12 / 4 = 3.
                        var factor = factors[Random.Range(0, factors.Count)];
                        LValue = result / factor;
                        RValue = result / LValue;
                        SwapRandomed(ref LValue, ref RValue);
                        break;
                    case Operator.Div:
                        var divisors = new List<int>();
                        if (result * 5 < 50) divisors.Add(5);
                        if (result * 4 < 50) divisors.Add(4);
                        if (result * 3 < 50) divisors.Add(3);
                        if (result * 2 < 50) divisors.Add(2);
                        // Only divisors whose product stays below 50 are allowed, so the dividend
                        // is under 50. 12 accepts 4, 3 and 2, and divisor 3 gives 36 / 3. The list
                        // matches divb, so it is never empty here.
                        var divisor = divisors[Random.Range(0, divisors.Count)];
                        LValue = result * divisor;
                        RValue = divisor;
                        break;
                }
            }
        }

        public static string CreateMathExpression(int result, int numbersCount) {
            Node node = null;
            switch (numbersCount) {
                case 1:
                    node = CreateMathExpression1(result);
                    break;
                case 2:
                    node = CreateMathExpression2(result);
                    break;
                case 3:
                    node = CreateMathExpression3(result);
                    break;
                default:
                    node = CreateMathExpression4(result);
                    break;
            }

            return CreateString(node);
        }

        private static Node CreateMathExpression1(int result) {
            return new Node(result);
        }

        private static Node CreateMathExpression2(int result) {
            var ex = new Expression();
            ex.Randomize(result);

            var node = new Node(ex.Operator);
            node.Left = new Node(ex.LValue);
            node.Right = new Node(ex.RValue);

            return node;
        }

        private static Node CreateMathExpression3(int result) {
            var root_ex = new Expression();
            root_ex.Randomize(result);

            var root_node = new Node(root_ex.Operator);

            // Expands the larger root operand, or the right one on a tie: 27 - 7 becomes (x) - 7,
            // where x is split from 27.
            var targetIndex = root_ex.LValue > root_ex.RValue ? 0 : 1;
            switch (targetIndex) {
                case 0:
                    var left_ex = new Expression();
                    left_ex.Randomize(root_ex.LValue);
                    var left_node = new Node(left_ex.Operator);
                    left_node.Left = new Node(left_ex.LValue);
                    left_node.Right = new Node(left_ex.RValue);
                    root_node.Left = left_node;
                    root_node.Right = new Node(root_ex.RValue);
                    break;
                case 1:
                    var right_ex = new Expression();
                    right_ex.Randomize(root_ex.RValue);
                    var right_node = new Node(right_ex.Operator);
                    right_node.Left = new Node(right_ex.LValue);
                    right_node.Right = new Node(right_ex.RValue);
                    root_node.Left = new Node(root_ex.LValue);
                    root_node.Right = right_node;
                    break;
            }

            return root_node;
        }

        private static Node CreateMathExpression4(int result) {
            var root_ex = new Expression();
            root_ex.Randomize(result);

            var root_node = new Node(root_ex.Operator);

            // About a third of the time, both root operands are split once. Otherwise the larger
            // operand (the right one on a tie) is split, and then the larger operand of that split
            // is split again, giving a chain two levels deep.
            var targetIndex = Random.Range(0f, 1f) < 0.33f ? 0 : root_ex.LValue > root_ex.RValue ? 1 : 2;
            switch (targetIndex) {
                case 0:
                    var left_ex = new Expression();
                    left_ex.Randomize(root_ex.LValue);
                    var left_node = new Node(left_ex.Operator);
                    left_node.Left = new Node(left_ex.LValue);
                    left_node.Right = new Node(left_ex.RValue);
                    root_node.Left = left_node;

                    var right_ex = new Expression();
                    right_ex.Randomize(root_ex.RValue);
                    var right_node = new Node(right_ex.Operator);
                    right_node.Left = new Node(right_ex.LValue);
                    right_node.Right = new Node(right_ex.RValue);
                    root_node.Right = right_node;
                    break;
                case 1:
                    var first_left_ex = new Expression();
                    first_left_ex.Randomize(root_ex.LValue);
                    var first_left_node = new Node(first_left_ex.Operator);

                    if (first_left_ex.LValue>first_left_ex.RValue) {
                        var ll_ex = new Expression();
                        ll_ex.Randomize(first_left_ex.LValue);
                        var ll_node = new Node(ll_ex.Operator);
                        ll_node.Left = new Node(ll_ex.LValue);
                        ll_node.Right = new Node(ll_ex.RValue);
                        first_left_node.Left = ll_node;
                        first_left_node.Right = new Node(first_left_ex.RValue);
                    }
                    else {
                        var rr_ex = new Expression();
                        rr_ex.Randomize(first_left_ex.RValue);
                        var rr_node = new Node(rr_ex.Operator);
                        rr_node.Left = new Node(rr_ex.LValue);
                        rr_node.Right = new Node(rr_ex.RValue);
                        first_left_node.Left = new Node(first_left_ex.LValue);
                        first_left_node.Right = rr_node;
                    }

                    root_node.Left = first_left_node;
                    root_node.Right = new Node(root_ex.RValue);
                    break;
                case 2:
                    var first_right_ex = new Expression();
                    first_right_ex.Randomize(root_ex.RValue);
                    var first_right_node = new Node(first_right_ex.Operator);
                    if (first_right_ex.LValue>first_right_ex.RValue) {
                        var ll_ex = new Expression();
                        ll_ex.Randomize(first_right_ex.LValue);
                        var ll_node = new Node(ll_ex.Operator);
                        ll_node.Left = new Node(ll_ex.LValue);
                        ll_node.Right = new Node(ll_ex.RValue);
                        first_right_node.Left = ll_node;
                        first_right_node.Right = new Node(first_right_ex.RValue);
                    }
                    else {
                        var rr_ex = new Expression();
                        rr_ex.Randomize(first_right_ex.RValue);
                        var rr_node = new Node(rr_ex.Operator);
                        rr_node.Left = new Node(rr_ex.LValue);
                        rr_node.Right = new Node(rr_ex.RValue);
                        first_right_node.Left = new Node(first_right_ex.LValue);
                        first_right_node.Right = rr_node;

                    }
                    root_node.Left = new Node(root_ex.LValue);
                    root_node.Right = first_right_node;
                    break;
            }

            return root_node;
        }

        /// <summary>
        /// Picks uniformly among the enabled operators and falls back to Add when none is enabled.
        /// </summary>
        private static Operator GetRandomOperator(bool add = true, bool sub = true, bool mul = true, bool div = true) {
            var list = new List<Operator>();
            if (add) list.Add(Operator.Add);
            if (sub) list.Add(Operator.Sub);
            if (mul) list.Add(Operator.Mul);
            if (div) list.Add(Operator.Div);
            if (list.Count==0)
                list.Add(Operator.Add);
            return list[Random.Range(0, list.Count)];
        }

        /// <summary>
        /// Swaps the pair with probability one half. It is used only for Add and Mul, where order
        /// doesn't change the value.
        /// </summary>
        private static void SwapRandomed(ref int a, ref int b) {
            if (Random.Range(0f, 1f) < 0.5f) {
                var t = a;
                a = b;
                b = t;
            }
        }

        /// <summary>
        /// Appends to s in order: left subtree, operator sign, right subtree. Any operation below
        /// the root is wrapped in parentheses. A root Sub with left child Add(20, 7) and right leaf
        /// 7 prints "(20+7)-7", so nested splits keep their grouping.
        /// </summary>
        private static string CreateString(Node node, int depth = 0, string s = "") {
            if (node.Operator != null) {
                if (depth > 0)
                    s += "(";
                s = CreateString(node.Left, depth + 1, s);
                s = s + Operators[(int) node.Operator.Value];
                s = CreateString(node.Right, depth + 1, s);
                if (depth > 0)
                    s += ")";
            }
            else if (node.Value != null) {
                s += node.Value.Value.ToString();
            }
            else {
                // A node with neither an operator nor a value, such as one from the empty
                // constructor, stops rendering with an ArithmeticException.
                throw new System.ArithmeticException();
            }

            return s;
        }
    }
}

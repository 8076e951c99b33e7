/*
 * Holds the state of simulation models and a list from which one model can be selected. Each
 * ModelClass keeps its inputs either in a single ParamList or, when Steps is set, in one
 * InDataList per step. It also holds results, error codes and run settings, and can add itself to
 * a TreeView as a subtree. ModelListClass wraps the models and tracks a selected index that
 * becomes -1 whenever it is set out of range.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace SimStat
{
    public class ModelClass
    {
        public List<InDataList> Steps;
        public InDataList ParamList;
        public OutDataList ResultList;
        public List<int> ErrorList;
        public string Name;
        /// <summary>
        /// The Properties node label shows this with an "s" suffix, so it is read as seconds.
        /// </summary>
        public int timeLimit;
        public int Fails;
        public int MaxStep;
        public int SelectedStep;
        public Boolean AutoCombine;

        public TreeNode inNode, outNode, resultNode, propNode, instepNode;

        public ModelClass()
        {
            ParamList = new InDataList();
            ResultList = new OutDataList();
            ErrorList = new List<int>();
            Name = "";
            timeLimit = 300;
            Fails = 5;
            MaxStep = 1000;
            AutoCombine = true;
            // Null Steps means the model uses only ParamList; HasParams and CreateTreeItem both
            // branch on this.
            Steps = null;
            SelectedStep = -1;
        }

        /// <summary>
        /// Builds a root tagged with this instance, with Properties, Input, Output and Results
        /// children in that order. The Properties tag carries the model argument, not this. The
        /// node fields stay null until this runs.
        /// </summary>
        public void CreateTreeItem(ModelClass model, TreeView tree)
        {
            TreeNode node = new TreeNode(Name, 6, 6);
            node.Tag = this;

            propNode = new TreeNode("Properties {Timeout: "+timeLimit.ToString()+"s}",7,7);
            propNode.Tag = new NodeInfo(NodeType.Properties, model);
            inNode = new TreeNode("Input", 1, 1);
            outNode = new TreeNode("Output", 2, 2);
            resultNode = new TreeNode("Results", 8, 8);
            resultNode.Tag = new NodeInfo(NodeType.Results, null);

            // Input gets a Steps child only in step mode.
            if (Steps != null)
            {
                instepNode = new TreeNode("Steps {0}", 6, 6);
                instepNode.Tag = new NodeInfo(NodeType.InputSteps, null);

                inNode.Nodes.Add(instepNode);
            }

            
            node.Nodes.Add(propNode);
            node.Nodes.Add(inNode);
            node.Nodes.Add(outNode);
            node.Nodes.Add(resultNode);
            tree.Nodes.Add(node);
        }

        public Boolean HasParams()
        {
            // In step mode every step list must be non-empty. An empty Steps list returns true
            // because the loop never runs.
            if (Steps != null)
            {
                for (int i = 0; i < Steps.Count; i++)
                    if (Steps[i].Count==0)
                        return false;
                return true;
            }
            
            return ParamList.Count>0;
        }

        public Boolean HasResults()
        {
            return ResultList.Count > 0;
        }

        /// <summary>
        /// Empties each result's steps and the error codes but keeps the ResultList entries, so
        /// HasResults can still return true.
        /// </summary>
        public void RemoveResults()
        {
            for (int i = 0; i < ResultList.Count; i++)
                ResultList[i].steps.Clear();
            ErrorList.Clear();
        }
    }

    public class ModelListClass
    {
        public List<ModelClass> Models;
        private int selectedIndex;

        public ModelListClass()
        {
            Models = new List<ModelClass>();
            SelectedIndex = -1;
        }

        public ModelClass this[int index]
        {
            get
            {
                return Models[index];
            }
        }

        public void Add(ModelClass model)
        {
            Models.Add(model);
            // Adding a model object selects it; the overload below leaves the selection unchanged.
            SelectedIndex = Models.Count - 1;
        }

        public void Add(string name, int limit, int fails, Boolean auto)
        {
            ModelClass model = new ModelClass();
            model.Name = name;
            model.timeLimit = limit;
            model.Fails = fails;
            model.AutoCombine = auto;

            Models.Add(model);
        }

        /// <summary>
        /// selectedIndex keeps its value; SelectedItem rechecks the range, so it returns null while
        /// the list is empty.
        /// </summary>
        public void Clear()
        {
            Models.Clear();
        }

        public int Count
        {
            get
            {
                return Models.Count;
            }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // With three models, setting 3 or -5 stores -1.
                if ((value < 0) || (value >= Models.Count))
                {
                    selectedIndex = -1;
                    return;
                }

                selectedIndex = value;
            }
        }

        public ModelClass SelectedItem
        {
            get
            {
                if ((selectedIndex >= 0) && (selectedIndex < Models.Count))
                {
                    return Models[selectedIndex];
                }

                return null;
            }
        }
    }
}

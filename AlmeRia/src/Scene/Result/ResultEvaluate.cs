/*
 * Classifies a finished 5×5 board of elements into one result bonus and turns that bonus into an
 * image resource path. Evaluate walks m_BonusTable in order and passes each entry either to a
 * special rule or to EvaluateMatch, which checks every cell against the entry's pattern. The
 * special rules are: no equal neighbours, a full line, an empty board, and an unconditional
 * fallback. The first entry that passes supplies the index, and entries 30–32 also supply the
 * centre element. Matching lives in the nested BonusData struct, whose wildcard cells bind on
 * first use and then rewrite their other cells to that fixed element; each evaluator works on a
 * by-value copy of the entry, so those bindings never reach the table.
 */
using System;
using AlmeRia.Scene.PlayGame;

namespace AlmeRia.Scene.Result
{
    /// <summary>
    /// The class keeps no fields besides the pattern table, and Evaluate leaves that table
    /// unchanged, so Evaluate and GetResource can be called in any order and any number of times.
    /// </summary>
    class ResultEvaluate
    {
        #region BONUS SCORE
        /// <summary>
        /// Priority-ordered pattern table. Each entry gives the result index, a score, then 25
        /// cells row by row from the top-left. Evaluate returns the first entry that matches, so
        /// table order, not index value, decides which bonus wins. Indices 3 and 5 sit after 44, so
        /// every pattern above is tried before the neighbour and line rules. Repeated indices (15,
        /// 18, 19) are alternative layouts for one result. Entry 2, for example, needs a ring of
        /// one element, an inner ring of a different element and an empty centre. Entry 47 always
        /// matches, so it must stay last.
        /// </summary>
        readonly BonusData[] m_BonusTable = new BonusData[]{
            // 01-10	
            new BonusData( 1, 00,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1 ),
            
			new BonusData( 2, 00,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.NONE, PANEL.EWILD2, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1),

			new BonusData( 4, 00,
                        PANEL.EWILD1, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.EWILD2, 
                        PANEL.NONE, PANEL.EWILD1, PANEL.NONE, PANEL.EWILD2, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.EWILD3, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.EWILD2, PANEL.NONE, PANEL.EWILD1, PANEL.NONE, 
                        PANEL.EWILD2, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.EWILD1),

			new BonusData( 7, 00,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.NONE, PANEL.EWILD2, PANEL.NONE, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1),

            new BonusData( 8, 00,
                        PANEL.EWILD1, PANEL.NONE, PANEL.EWILD1, PANEL.NONE, PANEL.EWILD1, 
                        PANEL.NONE, PANEL.EWILD1, PANEL.NONE, PANEL.EWILD1, PANEL.NONE, 
                        PANEL.EWILD1, PANEL.NONE, PANEL.EWILD1, PANEL.NONE, PANEL.EWILD1, 
                        PANEL.NONE, PANEL.EWILD1, PANEL.NONE, PANEL.EWILD1, PANEL.NONE,
                        PANEL.EWILD1, PANEL.NONE, PANEL.EWILD1, PANEL.NONE, PANEL.EWILD1),

            new BonusData( 9, 00,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, 
                        PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, 
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, 
                        PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1),

            new BonusData(10, 00,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1),

			// 11-20
			new BonusData(11, 00,
                        PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2,
                        PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2,
                        PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2,
                        PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD2,
                        PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2),

			new BonusData(12, 00,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD3, PANEL.EWILD2, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1),

			new BonusData(13, 00,
                        PANEL.ELEM, PANEL.ELEM, PANEL.NONE, PANEL.ELEM, PANEL.ELEM, 
                        PANEL.ELEM, PANEL.ELEM, PANEL.NONE, PANEL.ELEM, PANEL.ELEM, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.ELEM, PANEL.ELEM, PANEL.NONE, PANEL.ELEM, PANEL.ELEM, 
                        PANEL.ELEM, PANEL.ELEM, PANEL.NONE, PANEL.ELEM, PANEL.ELEM),

			new BonusData(14, 00,
                        PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD2, 
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1,
                        PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD2),

            new BonusData(15, 00,
                        PANEL.NWILD1, PANEL.NWILD2, PANEL.NWILD3, PANEL.NWILD4, PANEL.NWILD5,
                        PANEL.NWILD1, PANEL.NWILD2, PANEL.NWILD3, PANEL.NWILD4, PANEL.NWILD5,
                        PANEL.NWILD1, PANEL.NWILD2, PANEL.NWILD3, PANEL.NWILD4, PANEL.NWILD5,
                        PANEL.NWILD1, PANEL.NWILD2, PANEL.NWILD3, PANEL.NWILD4, PANEL.NWILD5,
                        PANEL.NWILD1, PANEL.NWILD2, PANEL.NWILD3, PANEL.NWILD4, PANEL.NWILD5),

			new BonusData(15, 00,
                        PANEL.NWILD1, PANEL.NWILD1, PANEL.NWILD1, PANEL.NWILD1, PANEL.NWILD1,
                        PANEL.NWILD2, PANEL.NWILD2, PANEL.NWILD2, PANEL.NWILD2, PANEL.NWILD2,
                        PANEL.NWILD3, PANEL.NWILD3, PANEL.NWILD3, PANEL.NWILD3, PANEL.NWILD3,
                        PANEL.NWILD4, PANEL.NWILD4, PANEL.NWILD4, PANEL.NWILD4, PANEL.NWILD4,
                        PANEL.NWILD5, PANEL.NWILD5, PANEL.NWILD5, PANEL.NWILD5, PANEL.NWILD5),
						
			new BonusData(16, 00,
                        PANEL.NONE, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD3, PANEL.EWILD4,
                        PANEL.EWILD1, PANEL.NONE, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD3,
                        PANEL.EWILD2, PANEL.EWILD1, PANEL.NONE, PANEL.EWILD1, PANEL.EWILD2,
                        PANEL.EWILD3, PANEL.EWILD2, PANEL.EWILD1, PANEL.NONE, PANEL.EWILD1,
                        PANEL.EWILD4, PANEL.EWILD3, PANEL.EWILD2, PANEL.EWILD1, PANEL.NONE),

			 new BonusData(17, 00,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1,
                        PANEL.EWILD2, PANEL.EWILD3, PANEL.EWILD4, PANEL.EWILD3, PANEL.EWILD2,
                        PANEL.EWILD1, PANEL.EWILD4, PANEL.NONE, PANEL.EWILD4, PANEL.EWILD1,
                        PANEL.EWILD2, PANEL.EWILD3, PANEL.EWILD4, PANEL.EWILD3, PANEL.EWILD2,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1),
					
			new BonusData(18, 00,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1),

			new BonusData(18, 00,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1,
                        PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1,
                        PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1),

			new BonusData(19, 00,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.NOT_E1, PANEL.NOT_E1, PANEL.NOT_E1, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.NOT_E1, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.NOT_E1, PANEL.NOT_E1, PANEL.NOT_E1, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1),

			new BonusData(19, 00, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.NOT_E1, PANEL.EWILD1, PANEL.NOT_E1, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.NOT_E1, PANEL.EWILD1, PANEL.NOT_E1, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.NOT_E1, PANEL.NOT_E1, PANEL.NOT_E1, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1),

			new BonusData(19, 00, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.NOT_E1, PANEL.NOT_E1, PANEL.NOT_E1, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.NOT_E1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.NOT_E1, PANEL.NOT_E1, PANEL.NOT_E1, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1),

			new BonusData(19, 00, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.NOT_E1, PANEL.NOT_E1, PANEL.NOT_E1, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.NOT_E1, PANEL.EWILD1, PANEL.NOT_E1, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.NOT_E1, PANEL.EWILD1, PANEL.NOT_E1, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1),
				
			// 21-30
			new BonusData(21, 00,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD2, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD2, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2),

			new BonusData(22, 00,
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD2, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD2, 
                        PANEL.EWILD4, PANEL.EWILD4, PANEL.NONE, PANEL.EWILD2, PANEL.EWILD2, 
                        PANEL.EWILD4, PANEL.EWILD4, PANEL.EWILD3, PANEL.EWILD3, PANEL.EWILD3, 
                        PANEL.EWILD4, PANEL.EWILD4, PANEL.EWILD3, PANEL.EWILD3, PANEL.EWILD3),

			new BonusData(24, 00,
                        PANEL.NONE, PANEL.NONE, PANEL.EWILD1, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.EWILD1, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.EWILD1),

			new BonusData(25, 00, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.EWILD1, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.EWILD1,
                        PANEL.EWILD1, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.EWILD1),
			
			new BonusData(26, 00, 
                        PANEL.FIRE, PANEL.FIRE, PANEL.FIRE, PANEL.FIRE, PANEL.FIRE, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.FIRE, PANEL.FIRE, PANEL.FIRE, PANEL.FIRE, PANEL.FIRE, 
                        PANEL.NONE, PANEL.NONE, PANEL.FIRE, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.FIRE, PANEL.NONE, PANEL.NONE),
			
			new BonusData(27, 00, 
                        PANEL.NONE, PANEL.EARTH, PANEL.EARTH, PANEL.EARTH, PANEL.NONE, 
                        PANEL.EARTH, PANEL.EARTH, PANEL.NONE, PANEL.NONE, PANEL.EARTH, 
                        PANEL.EARTH, PANEL.EARTH, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.EARTH, PANEL.EARTH, PANEL.NONE, PANEL.NONE, PANEL.EARTH, 
                        PANEL.NONE, PANEL.EARTH, PANEL.EARTH, PANEL.EARTH, PANEL.NONE),
			
			new BonusData(28, 00, 
                        PANEL.FIRE, PANEL.NONE, PANEL.FIRE, PANEL.NONE, PANEL.FIRE, 
                        PANEL.NONE, PANEL.FIRE, PANEL.FIRE, PANEL.FIRE, PANEL.NONE, 
                        PANEL.FIRE, PANEL.FIRE, PANEL.FIRE, PANEL.FIRE, PANEL.FIRE, 
                        PANEL.NONE, PANEL.FIRE, PANEL.FIRE, PANEL.FIRE, PANEL.NONE, 
                        PANEL.FIRE, PANEL.NONE, PANEL.FIRE, PANEL.NONE, PANEL.FIRE), 
			
			new BonusData(29, 00,
                        PANEL.NONE, PANEL.NONE, PANEL.EWILD1, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.NONE, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, 
                        PANEL.NONE, PANEL.EWILD2, PANEL.EWILD3, PANEL.EWILD2, PANEL.NONE, 
                        PANEL.NONE, PANEL.EWILD2, PANEL.EWILD2, PANEL.EWILD2, PANEL.NONE), 
			
			new BonusData(30, 00, 
                        PANEL.NONE, PANEL.NONE, PANEL.EWILD1, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, 
                        PANEL.NONE, PANEL.NONE, PANEL.EWILD1, PANEL.NONE, PANEL.EWILD1, 
                        PANEL.NONE, PANEL.EWILD1, PANEL.EWILD1, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.EWILD1, PANEL.EWILD1, PANEL.NONE, PANEL.NONE), 
			
			new BonusData(31, 00, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.NONE, PANEL.EWILD1, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, 
                        PANEL.NONE, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.EWILD1, PANEL.NONE, PANEL.NONE), 
			
			new BonusData(32, 00, 
                        PANEL.NONE, PANEL.NONE, PANEL.EWILD1, PANEL.NONE, PANEL.NONE, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, 
                        PANEL.NONE, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.NONE, 
                        PANEL.NONE, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.NONE, 
                        PANEL.NONE, PANEL.EWILD1, PANEL.NONE, PANEL.EWILD1, PANEL.NONE), 

			// 31-40	
			new BonusData(33, 00, 
                        PANEL.NONE, PANEL.NONE, PANEL.WOOD, PANEL.NONE, PANEL.NONE, 
                        PANEL.WOOD, PANEL.WOOD, PANEL.WOOD, PANEL.WOOD, PANEL.WOOD, 
                        PANEL.NONE, PANEL.WOOD, PANEL.WOOD, PANEL.WOOD, PANEL.NONE, 
                        PANEL.WOOD, PANEL.NONE, PANEL.WOOD, PANEL.NONE, PANEL.WOOD, 
                        PANEL.WOOD, PANEL.NONE, PANEL.WOOD, PANEL.NONE, PANEL.WOOD),

			new BonusData(34, 00, 
                        PANEL.FIRE, PANEL.NONE, PANEL.FIRE, PANEL.NONE, PANEL.FIRE, 
                        PANEL.FIRE, PANEL.NONE, PANEL.FIRE, PANEL.NONE, PANEL.FIRE, 
                        PANEL.NONE, PANEL.NONE, PANEL.FIRE, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.FIRE, PANEL.NONE, PANEL.FIRE, PANEL.NONE, 
                        PANEL.FIRE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.FIRE), 
			
			new BonusData(35, 00, 
                        PANEL.NONE, PANEL.NONE, PANEL.WATER, PANEL.NONE, PANEL.NONE, 
                        PANEL.WATER, PANEL.NONE, PANEL.WATER, PANEL.NONE, PANEL.WATER, 
                        PANEL.NONE, PANEL.WATER, PANEL.WATER, PANEL.WATER, PANEL.NONE, 
                        PANEL.NONE, PANEL.WATER, PANEL.WATER, PANEL.WATER, PANEL.NONE, 
                        PANEL.WATER, PANEL.NONE, PANEL.WATER, PANEL.NONE, PANEL.WATER), 
			
			new BonusData(36, 00, 
                        PANEL.NONE, PANEL.NONE, PANEL.EARTH, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.EARTH, PANEL.EARTH, PANEL.EARTH, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.EARTH, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.EARTH, PANEL.NONE, PANEL.NONE, 
                        PANEL.EARTH, PANEL.EARTH, PANEL.EARTH, PANEL.EARTH, PANEL.EARTH), 
			
			new BonusData(37, 00,
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, PANEL.EWILD1, 
                        PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1, PANEL.EWILD2, PANEL.EWILD1),

			new BonusData(38, 00, 
                        PANEL.NONE, PANEL.WOOD, PANEL.WOOD, PANEL.WOOD, PANEL.NONE, 
                        PANEL.WOOD, PANEL.WOOD, PANEL.FIRE, PANEL.WOOD, PANEL.WOOD, 
                        PANEL.NONE, PANEL.WOOD, PANEL.WOOD, PANEL.WOOD, PANEL.NONE, 
                        PANEL.EARTH, PANEL.NONE, PANEL.EARTH, PANEL.NONE, PANEL.EARTH, 
                        PANEL.NONE, PANEL.EARTH, PANEL.EARTH, PANEL.EARTH, PANEL.NONE),

			new BonusData(39, 00, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.ELEM, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE), 
			
			new BonusData(40, 00, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.ELEM, PANEL.NONE, PANEL.ELEM, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE), 
			
			new BonusData(41, 00, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.ELEM, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.ELEM, PANEL.NONE, PANEL.ELEM, PANEL.NONE,
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE), 
			
			new BonusData(42, 00, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.ELEM, PANEL.NONE, PANEL.ELEM, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.ELEM, PANEL.NONE, PANEL.ELEM, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE), 
			
			new BonusData(43, 00, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.ELEM, PANEL.NONE, PANEL.ELEM, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.ELEM, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.ELEM, PANEL.NONE, PANEL.ELEM, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE), 
			
			new BonusData(44, 00, 
                        PANEL.NONE, PANEL.ELEM, PANEL.NONE, PANEL.ELEM, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.ELEM, PANEL.NONE, PANEL.ELEM, PANEL.NONE, 
                        PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, PANEL.NONE, 
                        PANEL.NONE, PANEL.ELEM, PANEL.NONE, PANEL.ELEM, PANEL.NONE), 

			// 3, 5, Siro, Hakugin, Nothing
			new BonusData(3, 00),
			new BonusData(5, 00),
			new BonusData(45, 00),
			new BonusData(46, 00),
			new BonusData(47, 00),
		};
		#endregion

        /// <summary>
        /// Returns true with idx set to the matched entry's index. elem stays NONE except for
        /// entries 30–32, where it carries the element found at the board centre. With the current
        /// table the final entry (47) accepts any board, so the false return is reached only if
        /// that entry is removed.
        /// </summary>
        public bool Evaluate( ResultData data, out int idx, out PlayGame.ELEMENT elem )
        {
            // These are the defaults the caller sees when nothing matches; GetResource would
            // format this idx as "-01".
            idx = -1;
            elem = PlayGame.ELEMENT.NONE;
            // Entries are tried in array order and the first success returns at once, so a later
            // entry that also fits the same board is never reported.
            for( int i = 0 ; i < m_BonusTable.Length ; ++i )
            {
                var bidx = m_BonusTable[i].idx;
                // The index alone picks the evaluator: 3, 5, 30–32 and 45–47 use dedicated rules,
                // and every other index uses the cell-by-cell pattern stored in the entry.
                switch(bidx)
                {
                case 03: if( EvaluateChaos( data, m_BonusTable[i] ) == true ) { idx = bidx; return true; } break;
                case 05: if( EvaluateBingo( data, m_BonusTable[i] ) == true ) { idx = bidx; return true; } break;
                // Indices 30, 31 and 32 report an element as well as a match; EvaluateElement
                // signals failure with NONE rather than false.
                case 30:
                case 31:
                case 32:
                {
                    var elem2 = PlayGame.ELEMENT.NONE;
                    // Any non-NONE result counts as a match, and the element is handed back
                    // through elem, where it later selects the resource suffix.
                    elem2 = EvaluateElement( data, m_BonusTable[i] );
                    if( elem2 != PlayGame.ELEMENT.NONE ) { idx = bidx; elem = elem2; return true; }
                    } break;
                // Indices 45 and 46 both need an all-empty board and differ only in data.scObject
                // being zero or positive; a negative count fails both and falls through to 47.
                case 45: if( EvaluateSiro( data, m_BonusTable[i] ) == true ) { idx = bidx; return true; } ; break;
                case 46: if( EvaluateHakugin( data, m_BonusTable[i] ) == true ) { idx = bidx; return true; } ; break;
                // This fallback accepts any board, so a board that fails every entry above ends
                // here.
                case 47: if( EvaluateNothing( data, m_BonusTable[i] ) == true ) { idx = bidx; return true; } ; break;
                // Each call receives a copy of the struct entry, so wildcard bindings written
                // during matching are discarded afterwards, and the next entry or the next
                // Evaluate starts from the table's own pattern.
                default: if( EvaluateMatch( data, m_BonusTable[i] ) == true ) { idx = bidx; return true; }; break;
                }
            }

            return false;
        }

        /// <summary>
        /// リソース名取得
        /// </summary>
        public string GetResource(int idx, PlayGame.ELEMENT elem)
        {
            // Builds the path from a language folder, the two-digit index and an optional element
            // suffix. English names also carry an "e_" prefix: idx 31 with FIRE gives
            // "Image/Result/en/e_31_f", while Japanese idx 5 gives "Image/Result/ja/05".
            var res = "Image/Result/";
            // Any culture whose two-letter language code is not "ja" takes the English branch.
            if( System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ja" ) res = res + "ja/";
            else res = res + "en/" + "e_";

            // The D2 format pads to at least two digits: 5 becomes "05" and 44 stays "44".
            res = res + idx.ToString("D2");

            // Only entries 30–32 come back from Evaluate with an element, so other indices get no
            // suffix; an element outside the four listed cases also adds nothing.
            if (elem != PlayGame.ELEMENT.NONE)
            {
                switch( elem )
                {
                case PlayGame.ELEMENT.WOOD:  res = res + "_t"; break;
                case PlayGame.ELEMENT.FIRE:  res = res + "_f"; break;
                case PlayGame.ELEMENT.WATER: res = res + "_w"; break;
                case PlayGame.ELEMENT.EARTH: res = res + "_s"; break;     // 須弥山
                }
            }

            return res;
        }

        #region BONUS LOGIC
        /// <summary>
        /// ボーナス特定 コア判定
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool EvaluateMatch( ResultData data, BonusData bonus )
        {
            // The scan is row-major, so the first cell of each wildcard in that order fixes its
            // element. The NOT_E1 cells of entry 19 rely on this, because cell (0,0) binds EWILD1
            // before any of them is checked.
            for( int r = 0; r < 5; ++r )
            {
                for( int c = 0; c < 5; ++c )
                {
                    // bonus is this method's own copy, so the bindings IsSame writes into it carry
                    // over to later cells of this scan. The first mismatch ends the scan.
                    if( bonus.IsSame( data.elem[r][c], r, c ) == false ) return false;
                }
            }
            
            // LastCheck returns true, so the result rests on the 25 cell tests.
            return bonus.LastCheck();
        }
        /// <summary>
        /// This is the same scan as EvaluateMatch, but it reports the board's element instead of a
        /// flag.
        /// </summary>
        private PlayGame.ELEMENT EvaluateElement( ResultData data, BonusData bonus )
        {
            for (int r = 0; r < 5; ++r)
            {
                for (int c = 0; c < 5; ++c)
                {
                    if( bonus.IsSame( data.elem[r][c], r, c ) == false )
                    {
                        return PlayGame.ELEMENT.NONE;
                    }
                }
            }

            // Failure is reported as NONE, which Evaluate reads as no match.
            if( bonus.LastCheck() == false ) return PlayGame.ELEMENT.NONE;
            // In entries 30, 31 and 32 the centre cell is EWILD1, which cannot match an empty
            // cell. After a match this is therefore always the non-empty element bound to EWILD1.
            return data.elem[2][2];
        }

        /// <summary>
        /// Returns true only when no cell shares its element with the cell directly above, below,
        /// left or right. Empty cells count as equal to each other, so two adjacent empty cells
        /// also break it.
        /// </summary>
        private bool EvaluateChaos(ResultData data, BonusData bonus)
        {
            for( int r = 0; r < 5; ++r )
            {
                for( int c = 0; c < 5; ++c )
                {
                    // A neighbour off the board makes CompareElement return false, so edge and
                    // corner cells need no special handling; each pair is examined once from each
                    // side.
                    if( CompareElement( data, r, c, r + 1, c ) == true ) return false;   //下
                    if( CompareElement( data, r, c, r - 1, c ) == true ) return false;   //上
                    if( CompareElement( data, r, c, r, c + 1 ) == true ) return false;   //右
                    if( CompareElement( data, r, c, r, c - 1 ) == true ) return false;   //左
                }
            }
            return true;
        }
        /// <summary>
        /// Returns true when any diagonal, row or column holds five equal non-empty cells.
        /// </summary>
        private bool EvaluateBingo(ResultData data, BonusData bonus)
        {
            //四隅からクロスラインを調べる
            if (ConcludeCross(data, 0, 0) == true) return true;     //左上
            // From a corner only one diagonal stays on the board. So (0,0) and (4,4) both test the
            // main diagonal, and (4,0) and (0,4) both test the anti-diagonal.
            if (ConcludeCross(data, 4, 0) == true) return true;     //左下
            if (ConcludeCross(data, 0, 4) == true) return true;     //右上
            if (ConcludeCross(data, 4, 4) == true) return true;     //右下

            //上辺
            if (ConcludeLine(data, 0, 0) == true) return true;

            //正中線　経過策　ここでキモいことしているが・・・
            if (ConcludeLine(data, 1, 1) == true) return true;
            // Starting from the diagonal cells (0,0) to (4,4) reaches every row and every column
            // once. An empty start cell returns false early, but that loses nothing: a line of
            // five equal non-empty cells passes through its diagonal cell, which is then
            // non-empty.
            if (ConcludeLine(data, 2, 2) == true) return true;
            if (ConcludeLine(data, 3, 3) == true) return true;
            
            //下辺
            if (ConcludeLine(data, 4, 4) == true) return true;
            
            //それ以外
            return false;
        }
        /// <summary>
        /// This is the empty-board result for data.scObject equal to zero.
        /// </summary>
        private bool EvaluateSiro(ResultData data, BonusData bonus)
        {
            for (int r = 0; r < 5; ++r)
            {
                for (int c = 0; c < 5; ++c)
                {
                    // The scan stops at the first non-empty cell, so data.scObject is only
                    // examined for a fully empty board.
                    if (data.elem[r][c] != PlayGame.ELEMENT.NONE) return false;
                }
            }

            return (data.scObject == 0);
        }
        /// <summary>
        /// This is the empty-board result when data.scObject is positive; the count is checked
        /// first, and the cells are scanned only when it passes.
        /// </summary>
        private bool EvaluateHakugin(ResultData data, BonusData bonus)
        {
            if( 0 < data.scObject )
            {
                for( int r = 0 ; r < 5 ; ++r )
                {
                    for( int c = 0 ; c < 5 ; ++c )
                    {
                        if( data.elem[r][c] != PlayGame.ELEMENT.NONE ) return false;
                    }
                }
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Matches unconditionally.
        /// </summary>
        private bool EvaluateNothing(ResultData data, BonusData bonus)
        {
            return true;
        }
        #endregion
        #region BONUS ASSIST
        /// <summary>
        /// Returns true only when both positions lie inside the 5×5 board and the two cells hold
        /// the same element, including both being NONE. Out-of-range positions return false rather
        /// than throwing, which lets callers probe past the edges.
        /// </summary>
        private bool CompareElement( ResultData data, int srcR, int srcC, int dstR, int dstC )
        {
            if( srcR < 0 || 5 <= srcR ) return false;
            if( srcC < 0 || 5 <= srcC ) return false;
            if( dstR < 0 || 5 <= dstR ) return false;
            if( dstC < 0 || 5 <= dstC ) return false;

            if( data.elem[srcR][srcC] == data.elem[dstR][dstC] ) return true;

            return false;
        }

        //縦横にライン 5つが揃った場合　true

        private bool ConcludeLine( ResultData data, int srcR, int srcC )
        {
            // An empty start cell never counts as a line, so a row or column of empty cells gives
            // no bonus.
            if( data.elem[srcR][srcC] == PlayGame.ELEMENT.NONE ) return false;

            // 左右で移動して同じか判定
            int hcnt = 0;
            // Offsets -5 to 5 reach every column from any start on a board 5 wide, and
            // CompareElement rejects offsets that leave the board. Offset 0 compares the start
            // with itself and always counts, so hcnt reaches 5 only when the whole row matches.
            // Example: row 2 all FIRE, start (2,2), offsets -2 to 2 give 5.
            for (int c = -5; c <= 5; ++c)
            {
                if( CompareElement(data, srcR, srcC, srcR, srcC + c ) == true )
                {
                    ++hcnt;
                    continue;
                }
            }
            if( hcnt == 5 ) return true;

            // 上下で移動して同じか判定
            int vcnt = 0;
            // This is the same count, taken down the start cell's column.
            for (int r = -5; r <= 5; ++r )
            {
                if( CompareElement( data, srcR, srcC, srcR + r, srcC ) == true )
                {
                    ++vcnt;
                    continue;
                }
            }
            if( vcnt == 5 ) return true;
            
            //条件に合致しなかった場合
            return false;
        }

        //クロス判定 左上から右下 右上から左下それぞれ５つ 合致すると　true
        private bool ConcludeCross( ResultData data, int srcR, int srcC )
        {
            // As in ConcludeLine, an empty corner cannot start a diagonal.
            if (data.elem[srcR][srcC] == PlayGame.ELEMENT.NONE) return false;

            //左上から右下
            int cnt = 0;
            // This walks (srcR+i, srcC+i). From (0,0) only i = 0 to 4 stay on the board, visiting
            // (0,0), (1,1) up to (4,4), so cnt is 5 only when the whole main diagonal matches the
            // start.
            for (int i = -5; i <= 5; ++i)
            {
                if( CompareElement(data, srcR, srcC, srcR + i, srcC + i) == true )
                {
                    ++cnt;
                    continue;
                }
            }

            // cnt includes the start cell itself at i = 0, so 5 means four further matches.
            if (cnt == 5) return true;

            //右上から左下
            cnt = 0;
            // This walks (srcR+i, srcC−i). From (4,0), i = −4 to 0 visits (0,4), (1,3) up to
            // (4,0). From (0,0) or (4,4) only i = 0 stays on the board, so this half never reaches
            // 5 there.
            for (int i = -5; i <= 5; ++i)
            {
                if (CompareElement(data, srcR, srcC, (srcR + i), (srcC - i)) == true)
                {
                    ++cnt;
                    continue;
                }
            }

            if (cnt == 5) return true;

            //条件に合致しなかった場合
            return false;
        }
        #endregion
        /// <summary>
        /// Holds the pattern for one table entry, plus the matching state built while it is tested.
        /// Because it is a struct, passing it as an argument copies it, so bindings made on a copy
        /// never leak back into m_BonusTable.
        /// </summary>
        struct BonusData
        {
            /// <summary>
            /// idx is the value Evaluate reports and GetResource formats.
            /// </summary>
            public int idx, score;
            /// <summary>
            /// The cells are stored as 25 fields named by 1-based row then column: M11 is the
            /// top-left and M35 is row 3, column 5. Reach them through the indexer with 0-based
            /// coordinates.
            /// </summary>
            public PANEL M11, M12, M13, M14, M15;
            public PANEL M21, M22, M23, M24, M25;
            public PANEL M31, M32, M33, M34, M35;
            public PANEL M41, M42, M43, M44, M45;
            public PANEL M51, M52, M53, M54, M55;

            /// <summary>
            /// Each field holds the element bound to that wildcard number during a match, and
            /// ELEMENT.NULL means not yet bound. EWILDn and NWILDn share slot n.
            /// </summary>
            private PlayGame.ELEMENT wld1, wld2, wld3, wld4, wld5;
            private PlayGame.ELEMENT not1, not2, not3, not4, not5;

            /// <summary>
            /// Builds an entry whose cells are all NULL, so the pattern accepts anything. The table
            /// uses it only for indices whose evaluators ignore the pattern.
            /// </summary>
            public BonusData( int idx, int score )
            {
                this.idx = idx;
                this.score = score;
                M11 = M12 = M13 = M14 = M15 = PANEL.NULL;
                M21 = M22 = M23 = M24 = M25 = PANEL.NULL;
                M31 = M32 = M33 = M34 = M35 = PANEL.NULL;
                M41 = M42 = M43 = M44 = M45 = PANEL.NULL;
                M51 = M52 = M53 = M54 = M55 = PANEL.NULL;
                wld1 = wld2 = wld3 = wld4 = wld5 = PlayGame.ELEMENT.NULL;
                not1 = not2 = not3 = not4 = not5 = PlayGame.ELEMENT.NULL;
            }

            /// <summary>
            /// Cells are given row by row, in the same order as the table literals, starting with
            /// the top-left.
            /// </summary>
            public BonusData( int idx, int score,
                        PANEL m11, PANEL m12, PANEL m13, PANEL m14, PANEL m15,
                        PANEL m21, PANEL m22, PANEL m23, PANEL m24, PANEL m25,
                        PANEL m31, PANEL m32, PANEL m33, PANEL m34, PANEL m35, 
                        PANEL m41, PANEL m42, PANEL m43, PANEL m44, PANEL m45,
                        PANEL m51, PANEL m52, PANEL m53, PANEL m54, PANEL m55 )
            {
                this.idx = idx;
                this.score = score;
                M11 = m11; M12 = m12; M13 = m13; M14 = m14; M15 = m15;
                M21 = m21; M22 = m22; M23 = m23; M24 = m24; M25 = m25;
                M31 = m31; M32 = m32; M33 = m33; M34 = m34; M35 = m35;
                M41 = m41; M42 = m42; M43 = m43; M44 = m44; M45 = m45;
                M51 = m51; M52 = m52; M53 = m53; M54 = m54; M55 = m55;
                // Every entry starts with all wildcards unbound; bindings appear only while IsSame
                // runs on a copy.
                wld1 = wld2 = wld3 = wld4 = wld5 = PlayGame.ELEMENT.NULL;
                not1 = not2 = not3 = not4 = not5 = PlayGame.ELEMENT.NULL;
            }
            

            /// <summary>
            /// Maps 0-based (row, column) to the matching M field, so [2,4] is M35. Both accessors
            /// throw for any coordinate outside 0–4 instead of wrapping.
            /// </summary>
            public PANEL this[int row, int column]
            {
                get
                {
                    switch (row)
                    {
                        case 0: switch( column )
                            {
                            case 0: return M11;
                            case 1: return M12;
                            case 2: return M13;
                            case 3: return M14;
                            case 4: return M15;
                            }
                            break;
                        case 1:
                            switch( column )
                            {
                            case 0: return M21;
                            case 1: return M22;
                            case 2: return M23;
                            case 3: return M24;
                            case 4: return M25;
                            }
                            break;
                        case 2:
                            switch (column)
                            {
                            case 0: return M31;
                            case 1: return M32;
                            case 2: return M33;
                            case 3: return M34;
                            case 4: return M35;
                            }
                            break;
                        case 3:
                            switch (column)
                            {
                            case 0: return M41;
                            case 1: return M42;
                            case 2: return M43;
                            case 3: return M44;
                            case 4: return M45;
                            }
                            break;
                        case 4:
                            switch (column)
                            {
                            case 0: return M51;
                            case 1: return M52;
                            case 2: return M53;
                            case 3: return M54;
                            case 4: return M55;
                            }
                            break;
                    }

                    throw new Exception("BonusData index out of bounds!");
                }

                // ChangeWild uses this setter to rewrite wildcard cells into fixed panels.
                set
                {
                    switch (row)
                    {
                        case 0: switch( column )
                            {
                            case 0: M11 = value; return;
                            case 1: M12 = value; return;
                            case 2: M13 = value; return;
                            case 3: M14 = value; return;
                            case 4: M15 = value; return;
                            }
                            break;
                        case 1:
                            switch( column )
                            {
                            case 0: M21 = value; return;
                            case 1: M22 = value; return;
                            case 2: M23 = value; return;
                            case 3: M24 = value; return;
                            case 4: M25 = value; return;
                            }
                            break;
                        case 2:
                            switch (column)
                            {
                            case 0: M31 = value; return;
                            case 1: M32 = value; return;
                            case 2: M33 = value; return;
                            case 3: M34 = value; return;
                            case 4: M35 = value; return;
                            }
                            break;
                        case 3:
                            switch (column)
                            {
                            case 0: M41 = value; return;
                            case 1: M42 = value; return;
                            case 2: M43 = value; return;
                            case 3: M44 = value; return;
                            case 4: M45 = value; return;
                            }
                            break;
                        case 4:
                            switch (column)
                            {
                            case 0: M51 = value; return;
                            case 1: M52 = value; return;
                            case 2: M53 = value; return;
                            case 3: M54 = value; return;
                            case 4: M55 = value; return;
                            }
                            break;
                    }

                    throw new Exception("BonusData index out of bounds!");
                }
            }
            
            /// <summary>
            /// Tests one board cell against this entry's pattern cell, and may change the entry.
            /// Because wildcard cells bind on first use, the answer for a cell can depend on the
            /// cells checked before it. A NOT_Nn or NOT_En cell reached before any cell of wildcard
            /// n throws.
            /// </summary>
            public bool IsSame( PlayGame.ELEMENT elem, int row, int column )
            {
                var panel = this[row, column];

                //Judge Any
                switch (panel)
                {
                // NULL is a don't-care cell that accepts any element.
                case PANEL.NULL:    return true;
                // ELEM binds nothing, so ELEM cells may hold different elements from one another,
                // as long as none is empty.
                case PANEL.ELEM:    return (elem != ELEMENT.NONE);
                // Each fixed-element NOT_ cell accepts every value but one, including an empty
                // cell.
                case PANEL.NOT_WD:    return (elem != ELEMENT.WOOD);
                case PANEL.NOT_FR:    return (elem != ELEMENT.FIRE);
                case PANEL.NOT_WT:    return (elem != ELEMENT.WATER);
                case PANEL.NOT_ET:    return (elem != ELEMENT.EARTH);
                // NOT_Nn rejects the element bound to wildcard n, which may be NONE for NWILD
                // slots; NOT_En also rejects an empty cell.
                case PANEL.NOT_N1:    return CheckNotWild(1, elem);
                case PANEL.NOT_N2:    return CheckNotWild(2, elem);
                case PANEL.NOT_N3:    return CheckNotWild(3, elem);
                case PANEL.NOT_N4:    return CheckNotWild(4, elem);
                case PANEL.NOT_N5:    return CheckNotWild(5, elem);
                case PANEL.NOT_E1:    return (CheckNotWild(1, elem) && (elem != ELEMENT.NONE));
                case PANEL.NOT_E2:    return (CheckNotWild(2, elem) && (elem != ELEMENT.NONE));
                case PANEL.NOT_E3:    return (CheckNotWild(3, elem) && (elem != ELEMENT.NONE));
                case PANEL.NOT_E4:    return (CheckNotWild(4, elem) && (elem != ELEMENT.NONE));
                //Judge Fix
                case PANEL.NONE:    return (elem == ELEMENT.NONE);
                // Fixed cells need an exact match, and wildcard cells become these once bound.
                case PANEL.WOOD:    return (elem == ELEMENT.WOOD);
                case PANEL.FIRE:    return (elem == ELEMENT.FIRE);
                case PANEL.WATER:    return (elem == ELEMENT.WATER);
                case PANEL.EARTH:    return (elem == ELEMENT.EARTH);
                //Wild Card
                case PANEL.NWILD1:
                case PANEL.NWILD2:
                case PANEL.NWILD3:
                case PANEL.NWILD4:
                case PANEL.NWILD5:
                case PANEL.EWILD1:
                case PANEL.EWILD2:
                case PANEL.EWILD3:
                // Every wildcard kind goes through ChangeWild, which both tests and binds; after
                // its first hit the wildcard value no longer appears in the pattern.
                case PANEL.EWILD4:    return ChangeWild(panel, elem);
                }

                // This is reached only for a PANEL value outside the named members, since every
                // named member has a case above.
                throw new Exception("対応していない");
            }

            /// <summary>
            /// EvaluateMatch and EvaluateElement call this after the cell scan; it accepts every
            /// entry as it stands.
            /// </summary>
            public bool LastCheck()
            { 
                return true;
            }


            /// <summary>
            /// Returns whether elem differs from the element bound to wildcard id. An unbound slot
            /// throws.
            /// </summary>
            private bool CheckNotWild( int id, PlayGame.ELEMENT elem )
            {
                switch( id )
                {
                case 1: if( wld1 == ELEMENT.NULL ) { throw new Exception("wildcard already change"); } return (wld1 != elem);
                case 2: if( wld2 == ELEMENT.NULL ) { throw new Exception("wildcard already change"); } return (wld2 != elem);
                case 3: if( wld3 == ELEMENT.NULL ) { throw new Exception("wildcard already change"); } return (wld3 != elem);
                case 4: if( wld4 == ELEMENT.NULL ) { throw new Exception("wildcard already change"); } return (wld4 != elem);
                case 5: if( wld5 == ELEMENT.NULL ) { throw new Exception("wildcard already change"); } return (wld5 != elem);
                }
                // An id outside 1–5 returns false, so that cell never matches.
                return false;
            }

            /// <summary>
            /// Binds a wildcard to the current cell's element and turns every cell with the same
            /// wildcard into the matching fixed panel. Example for entry 2: (0,0) FIRE binds EWILD1
            /// to FIRE and all 16 ring cells become FIRE. At (1,1), WATER binds EWILD2, while FIRE
            /// there would be refused because FIRE is taken.
            /// </summary>
            private bool ChangeWild(PANEL panel, PlayGame.ELEMENT elem)
            {
                var fixedPanel = PANEL.NONE;
                switch( elem )
                {
                case PlayGame.ELEMENT.WOOD:  fixedPanel = PANEL.WOOD;  break;
                case PlayGame.ELEMENT.FIRE:  fixedPanel = PANEL.FIRE;  break;
                case PlayGame.ELEMENT.WATER: fixedPanel = PANEL.WATER; break;
                case PlayGame.ELEMENT.EARTH: fixedPanel = PANEL.EARTH; break;
                // Only NWILD cells may bind to an empty cell; EWILD cells refuse it, which is why
                // EWILD patterns need non-empty cells.
                case PlayGame.ELEMENT.NONE:
                    // プラスワイルド
                    if( panel == PANEL.EWILD1 || panel == PANEL.EWILD2 ||
                        panel == PANEL.EWILD3 || panel == PANEL.EWILD4 )
                    {
                        return false;
                    }
                    fixedPanel = PANEL.NONE;   
                    break;
                }

                // すでにワイルドカードとして指定していた属性の場合は変換できない
                if (AlreadyWild(elem)) return false;

                // ワイルドカードのセット
                SetWild(panel, elem);
                // 同じワイルドを全て変換する
                for (int r = 0; r < 5; ++r)
                {
                    for (int c = 0; c < 5; ++c)
                    {
                        // The current cell is the first cell of this wildcard reached in the
                        // row-major scan, so every other copy lies later and is now tested against
                        // fixedPanel.
                        if( this[r, c] == panel ) this[r, c] = fixedPanel;
                    }
                }
                // Success means the cell matched and the binding now constrains the rest of the
                // scan.
                return true;
            }
            /// <summary>
            /// Returns true when another wildcard already holds elem, which keeps different
            /// wildcard numbers on different elements. The wildcard being bound is never the one
            /// found, because its slot is still NULL until SetWild runs. Unbound slots never match.
            /// </summary>
            private bool AlreadyWild( PlayGame.ELEMENT elem )
            {
                if( wld1 != ELEMENT.NULL && wld1 == elem ) return true;
                if( wld2 != ELEMENT.NULL && wld2 == elem ) return true;
                if( wld3 != ELEMENT.NULL && wld3 == elem ) return true;
                if( wld4 != ELEMENT.NULL && wld4 == elem ) return true;
                if( wld5 != ELEMENT.NULL && wld5 == elem ) return true;
                return false;
            }
            /// <summary>
            /// Records the binding in slot n for either NWILDn or EWILDn; EWILD has no fifth slot.
            /// </summary>
            private void SetWild(PANEL panel, PlayGame.ELEMENT elem)
            {
                switch (panel)
                {
                // Through AlreadyWild, the five NWILD columns of entry 15 must take five different
                // values from WOOD, FIRE, WATER, EARTH and NONE.
                case PANEL.NWILD1: case PANEL.EWILD1: wld1 = elem; break;
                case PANEL.NWILD2: case PANEL.EWILD2: wld2 = elem; break;
                case PANEL.NWILD3: case PANEL.EWILD3: wld3 = elem; break;
                case PANEL.NWILD4: case PANEL.EWILD4: wld4 = elem; break;
                case PANEL.NWILD5: wld5 = elem; break;
                }
            }
        }

        /// <summary>
        /// These are the pattern cell kinds tested by BonusData.IsSame. NWILDn and EWILDn are
        /// wildcards sharing binding slot n, and the NOT_Nn and NOT_En kinds refer to that same
        /// slot.
        /// </summary>
        enum PANEL
        {
            NULL, NONE, ELEM,
            NOT_WD, NOT_FR, NOT_WT, NOT_ET,
            NOT_N1, NOT_N2, NOT_N3, NOT_N4, NOT_N5,
            NOT_E1, NOT_E2, NOT_E3, NOT_E4,
            NWILD1, NWILD2, NWILD3, NWILD4, NWILD5,
            EWILD1, EWILD2, EWILD3, EWILD4,
            WOOD, FIRE, WATER, EARTH,    
        }
    }
}

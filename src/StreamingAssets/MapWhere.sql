-- 数据表 MapWhere：ZKey 为查询键
CREATE TABLE MapWhere (ZKey TEXT PRIMARY KEY, Name TEXT, Description TEXT, Jiaoyi TEXT, Menpai TEXT, Shili TEXT, Zhuxian TEXT, Lianji TEXT, Shengwang INTEGER);
INSERT INTO MapWhere VALUES ('Yangzhou', '扬州城', '江南繁华之地，客商云集，消息灵通。', '杂货、兵器', 'None', '有间客栈、龙门客栈', '九龙山烽火', 'None', 1);
INSERT INTO MapWhere VALUES ('Wudangshan', '武当山', '武当派所在的道家名山，香客不绝。', 'None', '武当派', 'None', '武林盛事', 'None', 5);
INSERT INTO MapWhere VALUES ('Heifengling', '黑风岭', '山高林密，常有草寇野兽出没。', 'None', 'None', 'None', '大理江湖之乱', '草寇、山贼', 3);

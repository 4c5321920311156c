-- 数据表 Tianfu：ZKey 为查询键
CREATE TABLE Tianfu (ZKey TEXT PRIMARY KEY, Name TEXT, Description TEXT, Type1 TEXT, Value1 REAL, Type2 TEXT, Value2 REAL);
INSERT INTO Tianfu VALUES ('TF1', '天生神力', '生来力大无穷，出手威力更强。', 'Weili', 20.0, 'None', 0.0);
INSERT INTO Tianfu VALUES ('TF2', '鹰眼', '目光如鹰，出手更准，更易击中要害。', 'Mingzhong', 0.1, 'Baoji', 0.05);
INSERT INTO Tianfu VALUES ('TF3', '身轻如燕', '身形轻灵，令对手难以命中。', 'Shanbi', 0.1, 'Sudu', 10.0);
INSERT INTO Tianfu VALUES ('TF4', '铜皮铁骨', '筋骨强健，更易护体。', 'HutiJilv', 0.05, 'MaxHP', 100.0);
INSERT INTO Tianfu VALUES ('TF5', '剑心通明', '天生剑心，剑法威力提高两成。', 'WeiliJian', 1.2, 'None', 0.0);
INSERT INTO Tianfu VALUES ('TF6', '拳意天成', '拳掌天赋过人，拳掌威力提高两成。', 'WeiliQuanzhang', 1.2, 'XSQuanzhang', 20.0);

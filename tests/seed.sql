USE odin;
INSERT INTO Users VALUES ('U1', 'G1', 'Ravi Kumar', 'ravi@localhost', 'T1', X'73c94c2d713034320600'),
  ('U2', 'G1', 'Blank', 'blank@localhost', 'T2', X'0300');
